/*
 * Shows a level hint text that animates in when a vehicle enters a trigger volume and animates
 * back out when the last vehicle leaves. Start connects the trigger's enter and exit events to a
 * shared count of overlapping vehicle colliders. Level parameters carry the text and the font and
 * trigger transforms. A text that matches a known English hint is shown in Chinese. Resetting
 * rewinds the animation and clears the count.
 */
namespace ParkingGame.Levels
{
	using System.Collections.Generic;
	using UnityEngine;

	public class TextTrigger : LevelElement
	{
		public TextMesh textMesh;
		public exSpriteFont font;
		public TriggerObject trigger;

		private GameObjectAnimation fontAnimation;
		private int vehicleLayer;
		/// <summary>
		/// Number of vehicle-layer colliders now inside the trigger. The animation plays when this
		/// goes from 0 to 1 and reverses when it drops from 1 to 0.
		/// </summary>
		private int colliderCount;
		private bool wasTriggered;

		void Start()
		{
			vehicleLayer = LayerMask.NameToLayer("Vehicle");
			// Re-fetched from the children, so this replaces any font assigned in the inspector.
			font = GetComponentInChildren<exSpriteFont>();
			fontAnimation = font.GetComponent<GameObjectAnimation>();

			fontAnimation.InitStartValues();
			fontAnimation.Rewind();

			trigger.TriggerEnter += HandleTriggerEnter;
			trigger.TriggerExit += HandleTriggerExit;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Uses Unity's object truth test, so nothing is unsubscribed if the trigger was
			// already destroyed.
			if(trigger)
			{
				trigger.TriggerEnter -= HandleTriggerEnter;
				trigger.TriggerExit -= HandleTriggerExit;
			}
		}

		private void HandleTriggerEnter(Collider obj)
		{
			if(obj.gameObject.layer != vehicleLayer)
				return;

			// A car with two colliders raises the count to 2 but plays the animation only once.
			if(colliderCount == 0)
				fontAnimation.Play();

			colliderCount++;
		}

		private void HandleTriggerExit(Collider obj)
		{
			// A vehicle that entered before a reset cleared the count is not counted out.
			if(obj.gameObject.layer != vehicleLayer || colliderCount == 0)
				return;

			colliderCount--;

			if(colliderCount == 0)
				fontAnimation.PlayReverse();
		}
        /// <summary>
        /// 修改语言
        /// </summary>

        protected override void ElementParametersLoaded()
		{
			base.ElementParametersLoaded();

			TransformValue fontTransform = (TransformValue)elementParameters["fontTransform"];
			TransformValue triggerTransform = (TransformValue)elementParameters["triggerTransform"];

			// The font keeps the raw text, which saving writes back, while the text mesh gets the
			// translated version.
			font.text = (string)elementParameters["text"];
			textMesh.text= ChangeLauage(font.text);
			font.Commit();
		
			font.transform.position = fontTransform.Position;
			font.transform.localScale = fontTransform.Scale;

			trigger.transform.position = triggerTransform.Position;
			trigger.transform.localScale = triggerTransform.Scale;
			// Only the trigger takes a rotation, built from the stored Euler angles.
			trigger.transform.localRotation = Quaternion.Euler(triggerTransform.Rotation);
		}

		protected override void ElementParametersSaving()
		{
			base.ElementParametersSaving();

			if(elementParameters == null)
				elementParameters = new Dictionary<object, object>();

			TransformValue fontTransform = new TransformValue(font.transform);
			TransformValue triggerTransform = new TransformValue(trigger.transform);

			elementParameters["fontTransform"] = fontTransform;
			elementParameters["triggerTransform"] = triggerTransform;
			elementParameters["text"] = font.text;
		}
        /// <summary>
        /// 语言切换
        /// </summary>
        public string ChangeLauage(string info)
        {
            Debug.Log("info>>>>>>>>>>>" + info);
            // Matches the exact string, line breaks included. Any other text is returned
            // unchanged.
            switch (info)
            {
                case "GO THROUGH\nGREEN GATES":
                    return "通过绿色区域";
                case "BRAKE FOR\nCORNERS":
                    return "在转弯处刹车";
                case "PARK\nHERE":
                    return "在这里停车";
                case "TURN\nRIGHT >":
                    return "向右转 >";
                case "TURN\n< LEFT":
                    return "向左转 <";
                case "PARK HERE":
                    return "在这里停车";


                default:
                    return info;
            }
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            fontAnimation.Rewind();
            // The count is cleared without playing the reverse animation, because Rewind has
            // already hidden the text.
            colliderCount = 0;
        }
	}
}
