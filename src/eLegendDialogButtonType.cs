/// <summary>
/// Button layouts OK and YESNO are 0 and 1, and MAX, at 2, counts them.
/// </summary>
public enum eLegendDialogButtonType
{
	OK,
	YESNO,
	MAX
}
