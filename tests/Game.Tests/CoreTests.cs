/*
 * Checks small shared utilities: CurveData's serializable round trip and equality,
 * TransformValue's value semantics, ValueChangeTracker's lookups by time, the Lines point helpers,
 * and how UnitySingleton finds or creates its instance across a scene load. Only the singleton
 * test uses Host scenes and frames; the others are pure calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityExtensions;
using Xunit;

namespace Game.Tests
{
    public class CoreTests : HostTest
    {
        /// <summary>
        /// Two separate subclasses give each singleton test case its own static Instance. One is
        /// placed in scenes, and the other is only ever created on demand.
        /// </summary>
        private class FoundSingleton : UnitySingleton<FoundSingleton> { }
        private class CreatedSingleton : UnitySingleton<CreatedSingleton> { }

        [Fact]
        public void CurveDataRoundTripsThroughItsSerializableForm()
        {
            CurveData curve = new CurveData { p1 = new Vector3(1f, 2f, 3f), p2 = new Vector3(-4f, 5.5f, 6f) };
            CurveData copy = new CurveData();
            copy.SetFromSerializable(curve.GetSerializable());

            // Equality is checked through the operators, the typed Equals and the object Equals. A
            // 0.1 change in one coordinate is enough to break it, and comparing with null is false
            // rather than throwing.
            Assert.True(copy == curve);
            Assert.True(copy.Equals(curve));
            Assert.True(curve.Equals((object)copy));
            copy.p2 = new Vector3(-4f, 5.5f, 6.1f);
            Assert.True(copy != curve);
            Assert.False(curve.Equals((CurveData)null));
        }

        [Fact]
        public void TransformValueCapturesATransformAndComparesByValue()
        {
            GameObject go = new GameObject("car");
            go.transform.position = new Vector3(1f, 2f, 3f);
            go.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
            go.transform.localScale = new Vector3(2f, 2f, 2f);

            TransformValue captured = new TransformValue(go.transform);
            Assert.Equal(new Vector3(1f, 2f, 3f), captured.Position);
            // Rotation is compared as Euler angles, so the 90-degree turn shows up as 90 on y.
            Assert.Equal(90f, captured.Rotation.y, 3);
            Assert.Equal(new Vector3(2f, 2f, 2f), captured.Scale);

            TransformValue same = new TransformValue(go.transform);
            // Finding a second capture as a dictionary key requires equal hash codes as well as
            // Equals. A default TransformValue must not match the capture.
            Dictionary<TransformValue, bool> seen = new Dictionary<TransformValue, bool> { { captured, true } };
            Assert.True(same == captured);
            Assert.True(seen.ContainsKey(same));
            go.transform.position = new Vector3(1f, 2f, 3.5f);
            Assert.True(new TransformValue(go.transform) != captured);
            Assert.False(seen.ContainsKey(new TransformValue()));
        }

        [Fact]
        public void ValueChangeTrackerAnswersTheValueAtATimeAndDropsLaterChanges()
        {
            ValueChangeTracker<int> gears = new ValueChangeTracker<int>(1);
            gears.AddChange(2f, 2);
            gears.AddChange(5f, 3);

            // The tracker starts at 1, with changes to 2 at t = 2 and to 3 at t = 5. A change
            // counts from its own time inclusive, so t = 1.9 gives 1, t = 2 gives 2 and t = 10
            // gives 3.
            Assert.Equal(1, gears.GetValue(1.9f));
            Assert.Equal(2, gears.GetValue(2f));
            Assert.Equal(3, gears.GetValue(10f));

            // Removing changes after t = 2 leaves the starting entry and the t = 2 change, so the
            // value from then on stays 2.
            gears.RemoveToTime(2f);
            Assert.Equal(2, gears.valueChanges.Count);
            Assert.Equal(2, gears.GetValue(10f));
        }

        [Fact]
        public void LinesGiveBezierAndStraightPoints()
        {
            Vector3 p0 = Vector3.zero, p1 = new Vector3(0f, 0f, 10f), p2 = new Vector3(10f, 0f, 10f), p3 = new Vector3(10f, 0f, 0f);

            Assert.Equal(p0, Lines.CalculateBezierPoint(p0, p1, p2, p3, 0f));
            Assert.Equal(p3, Lines.CalculateBezierPoint(p0, p1, p2, p3, 1f));
            // At t = 0.5 the cubic weights are 1/8, 3/8, 3/8 and 1/8. That gives x = (3·10 + 10)/8
            // = 5 and z = (3·10 + 3·10)/8 = 7.5.
            Assert.Equal(new Vector3(5f, 0f, 7.5f), Lines.CalculateBezierPoint(p0, p1, p2, p3, 0.5f));
            Assert.Equal(new Vector3(0f, 0f, 5f), Lines.StraightLine(p0, p1, 0.5f));
            // StraightLine does not clamp t, so t = 1.5 goes on past p1 to z = 15.
            Assert.Equal(new Vector3(0f, 0f, 15f), Lines.StraightLine(p0, p1, 1.5f));
        }

        [Fact]
        public void UnitySingletonFindsTheSceneInstanceOrCreatesOneThatOutlivesTheScene()
        {
            FoundSingleton placed = null, next = null;
            Host.Scenes["menu"] = () => placed = new GameObject("placed").AddComponent<FoundSingleton>();
            Host.Scenes["game"] = () => next = new GameObject("next").AddComponent<FoundSingleton>();
            Host.Start("menu");
            Host.Frames(1);

            // The instance placed in the menu scene is found rather than created anew.
            Assert.Same(placed, FoundSingleton.Instance);

            CreatedSingleton created = CreatedSingleton.Instance;
            Assert.NotNull(created);
            Assert.Same(created, CreatedSingleton.Instance);
            // After the load, the on-demand instance is still alive. The placed one is destroyed,
            // and FoundSingleton.Instance now returns the object placed by the new scene instead
            // of the destroyed one.
            SceneManager.LoadScene("game");
            Host.Frames(2);
            Assert.Equal("game", SceneManager.GetActiveScene().name);
            Assert.True(created);
            Assert.False(placed);
            Assert.Same(next, FoundSingleton.Instance);
            Assert.Same(created, CreatedSingleton.Instance);
        }
    }
}
