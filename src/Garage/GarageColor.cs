using System;
using UnityEngine;

namespace Garage
{
    /// <summary>
    /// One paint button of the GarageColorsList. Its colour is the colour of its swatch sprite;
    /// pressing it raises GarageColorButtonPressed with the id the list gave it.
    /// </summary>
    [RequireComponent(typeof(exSprite))]
    public class GarageColor : ButtonCommand
    {
        int id;

        public event Action<int> GarageColorButtonPressed;

        public Color ColorValue
        {
            get
            {
                return GetComponent<exSprite>().color;
            }
            set
            {
                GetComponent<exSprite>().color = value;
            }
        }

        public void Init(int id)
        {
            this.id = id;
        }

        protected override void HandlePressed(Button button)
        {
            OnGarageColorButtonPressed(id);
        }

        void OnGarageColorButtonPressed(int id)
        {
            if (GarageColorButtonPressed != null)
                GarageColorButtonPressed(id);
        }
    }

}
