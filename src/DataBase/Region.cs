/*
 * Lists regions; Start and JP share the value 1, and Kind is 2.
 */
namespace DataBase
{
	public enum Region
	{
		Start = 1,
		JP = 1,
		Kind = 2
	}
}
