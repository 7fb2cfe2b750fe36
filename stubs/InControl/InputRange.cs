// Stand-in for InControl's InputRangeType and InputRange: the value ranges a control reads in, and
// remapping a value from one to another (None has no range and remaps to 0).
using UnityEngine;

namespace InControl
{
    public enum InputRangeType
    {
        None,
        ZeroToOne,
        MinusOneToOne
    }

    public struct InputRange
    {
        public float Value0;
        public float Value1;

        public InputRange(float value0, float value1)
        {
            Value0 = value0;
            Value1 = value1;
        }

        private static InputRange Of(InputRangeType rangeType)
        {
            return rangeType == InputRangeType.MinusOneToOne ? new InputRange(-1f, 1f) : new InputRange(0f, 1f);
        }

        public static float Remap(float value, InputRangeType sourceRangeType, InputRangeType targetRangeType)
        {
            if (sourceRangeType == InputRangeType.None || targetRangeType == InputRangeType.None)
                return 0f;
            InputRange source = Of(sourceRangeType);
            InputRange target = Of(targetRangeType);
            return Mathf.Lerp(target.Value0, target.Value1, Mathf.InverseLerp(source.Value0, source.Value1, value));
        }
    }
}
