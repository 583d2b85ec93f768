using System;
using System.Reflection;

namespace Host
{
	/// <summary>
	/// Master data: loads the stores before the first scene; `master STORE ID|KEY` prints a row,
	/// `skillname TYPE LEVEL` a skill's name.
	/// </summary>
	public class MasterPart : IHostPart
	{
		public void Register()
		{
			Shell.StartSteps.Add(Load);
			Shell.Commands["master"] = a => Row(a[0], a[1]);
			Shell.Commands["skillname"] = a => GameText.GetSkillNameByTypeAndLevel(int.Parse(a[0]), int.Parse(a[1]));
		}

		public static void Load()
		{
			GameConstantDataManager.Instance.Load();
			MatchConstantDataManager.Instance.Load();
			TextDataManager.Instance.Load();
			SkillDataManager.Instance.Load();
			SkillTypeDataManager.Instance.Load();
			SkillGroupDataManager.Instance.Load();
			PositionBonusDataManager.Instance.Load();
			NationalityDataManager.Instance.Load();
		}

		/// <summary>The row of store NAME (NameDataManager) by id, or by key when it is not a number.</summary>
		public static string Row(string store, string idOrKey)
		{
			Type manager = typeof(GameText).Assembly.GetType(store + "DataManager");
			if (manager == null) return "no store " + store;
			int id;
			object arg = int.TryParse(idOrKey, out id) ? (object)id : idOrKey;
			MethodInfo get = manager.GetMethod("Get", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, new[] { arg.GetType() }, null);
			object row = get.Invoke(null, new[] { arg });
			return row == null ? "no row " + idOrKey + " in " + store : JsonHelper.Serialize(JsonHelper.ToJson(row));
		}
	}
}
