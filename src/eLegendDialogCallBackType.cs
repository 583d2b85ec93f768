/// <summary>
/// Three callback kinds take 0 to 2, followed by MAX at 3, which counts them.
/// </summary>
public enum eLegendDialogCallBackType
{
	ENTRY,
	RESULT,
	SKILLSLOT,
	MAX
}
