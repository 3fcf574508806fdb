public enum TransformAdjustCalculation
{
	plus,
	multiply,
	Divide,
	SetValue,
	/// <summary>
	/// Another name of plus (PivotBottomOffset asks for Addition; TransformAdjust handles plus).
	/// </summary>
	Addition = plus
}
