/*
 * Pairs one input control with the range its raw value arrives in and reads that control on a
 * device as a zero-to-one value. Equality and hashing use both fields, the bool conversion tests
 * only Control, and Save and Load move both fields as 32-bit integers.
 */
using System;
using System.IO;


namespace InControl
{
	public struct UnknownDeviceControl : IEquatable<UnknownDeviceControl>
	{
		public static readonly UnknownDeviceControl None = new UnknownDeviceControl( InputControlType.None, InputRangeType.None );

		public InputControlType Control;
		public InputRangeType SourceRange;


		public UnknownDeviceControl( InputControlType control, InputRangeType sourceRange )
		{
			Control = control;
			SourceRange = sourceRange;
		}


		internal float GetValue( InputDevice device )
		{
			// A null device reads as 0, the bottom of the output range.
			if (device == null)
			{
				return 0.0f;
			}

			var deviceControl = device.GetControl( Control );
			var value = deviceControl.Value;

			// The source range is remapped into zero-to-one, so callers get one scale whatever
			// range the device reports in.
			return InputRange.Remap( value, SourceRange, InputRangeType.ZeroToOne );
		}


		public static bool operator == ( UnknownDeviceControl a, UnknownDeviceControl b )
		{
			if (ReferenceEquals( null, a ))
			{
				return ReferenceEquals( null, b );
			}

			return a.Equals( b );
		}


		public static bool operator != ( UnknownDeviceControl a, UnknownDeviceControl b )
		{
			return !(a == b);
		}


		public bool Equals( UnknownDeviceControl other )
		{
			return Control == other.Control && SourceRange == other.SourceRange;
		}


		public override bool Equals( object other )
		{
			return Equals( (UnknownDeviceControl) other );
		}


		public override int GetHashCode()
		{
            return Control.GetHashCode() ^ SourceRange.GetHashCode();
		}


		/// <summary>
		/// A control of None converts to false whatever SourceRange holds.
		/// </summary>
		public static implicit operator bool( UnknownDeviceControl control )
		{
			return control.Control != InputControlType.None;
		}


		internal void Save( BinaryWriter writer )
		{
			writer.Write( (Int32) Control );
			writer.Write( (Int32) SourceRange );
		}


		internal void Load( BinaryReader reader )
		{
			// Fields are read in the order Save writes them: Control first, then SourceRange.
			Control = (InputControlType) reader.ReadInt32();
			SourceRange = (InputRangeType) reader.ReadInt32();
		}
	}
}
