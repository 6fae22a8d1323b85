using System;

namespace Staple
{
	/// <summary>An observable "value out of max" (scores and score limits).</summary>
	public class FractionInt
	{
		int value;

		public FractionInt(int value)
		{
			this.value = value;
		}

		public int Value
		{
			get { return value; }
			set
			{
				this.value = value;
				if (PropertyChanged != null)
					PropertyChanged("Value", value);
			}
		}

		public int Max { get; set; }

		public event Action<string, int> PropertyChanged;
	}
}
