// Stand-in for the InControl input library's InputManager: the attached game controllers. Nothing
// here reads real hardware: the caller attaches and detaches devices and sets their controls (a
// test plays the controller), and each InControlManager update commits the controls' new values,
// so a press shows as WasPressed for one update.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
    public static class InputManager
    {
        private static readonly List<InputDevice> devices = new List<InputDevice>();
        private static InputDevice activeDevice = InputDevice.Null;

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;

        public static ReadOnlyCollection<InputDevice> Devices
        {
            get { return devices.AsReadOnly(); }
        }

        /// <summary>
        /// The device whose controls changed last, else the first attached; InputDevice.Null when
        /// none is attached.
        /// </summary>
        public static InputDevice ActiveDevice
        {
            get { return activeDevice; }
        }

        public static void AttachDevice(InputDevice inputDevice)
        {
            if (devices.Contains(inputDevice))
                return;
            devices.Add(inputDevice);
            if (activeDevice == InputDevice.Null)
                activeDevice = inputDevice;
            if (OnDeviceAttached != null)
                OnDeviceAttached(inputDevice);
        }

        public static void DetachDevice(InputDevice inputDevice)
        {
            if (!devices.Remove(inputDevice))
                return;
            if (activeDevice == inputDevice)
                activeDevice = devices.Count > 0 ? devices[0] : InputDevice.Null;
            if (OnDeviceDetached != null)
                OnDeviceDetached(inputDevice);
        }

        internal static void UpdateInternal()
        {
            foreach (InputDevice inputDevice in devices)
            {
                if (inputDevice.Commit())
                    activeDevice = inputDevice;
            }
        }

        /// <summary>
        /// With its manager gone the library forgets its devices.
        /// </summary>
        internal static void ResetInternal()
        {
            devices.Clear();
            activeDevice = InputDevice.Null;
        }
    }
}
