using System;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// A date-time picker used for a time of day or a length of time: its time part is read and
	/// written as a TimeSpan and kept between MinValue and MaxValue.
	/// </summary>
	public class TimePicker: DateTimePicker {

		/// <summary>Smallest time the picker takes.</summary>
		internal TimeSpan MinValue = TimeSpan.Zero;

		/// <summary>Largest time the picker takes.</summary>
		internal TimeSpan MaxValue = TimeSpan.FromDays(1)-TimeSpan.FromTicks(1);

		/// <summary>
		/// The time part of Value. A time outside MinValue to MaxValue is set to the nearer limit.
		/// </summary>
		internal TimeSpan CurrentTime {
			get => Value.TimeOfDay;
			set => Value=Value.Date+Clamp(value);
		}

		private TimeSpan Clamp(TimeSpan time) {
			if(time<MinValue)
				return MinValue;
			if(time>MaxValue)
				return MaxValue;
			return time;
		}

		protected override void OnValueChanged(EventArgs eventargs) {
			// A time entered outside the limits is replaced by the nearer limit; that change raises
			// ValueChanged again with the allowed time.
			TimeSpan time = Value.TimeOfDay;
			if(Clamp(time)!=time) {
				CurrentTime=time;
				return;
			}
			base.OnValueChanged(eventargs);
		}
	}
}
