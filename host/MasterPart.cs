using System;
using System.Reflection;

namespace Host
{
	/// <summary>
	/// Master data: loads the stores before the first scene; `master STORE ID|KEY` prints a row,
	/// `store STORE save|clear|load` saves the store under the persistent folder, clears it or loads it
	/// (the saved copy when there is one) and prints its rows and version; `skillname TYPE LEVEL` a skill's name.
	/// </summary>
	public class MasterPart : IHostPart
	{
		public void Register()
		{
			Shell.StartSteps.Add(Load);
			Shell.Commands["master"] = a => Row(a[0], a[1]);
			Shell.Commands["store"] = a => Store(a[0], a[1]);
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

		/// <summary>Store NAME's manager type (NameDataManager), or null.</summary>
		static Type Manager(string store)
		{
			return typeof(GameText).Assembly.GetType(store + "DataManager");
		}

		/// <summary>ManagerBase's Save, Clear or Load on store NAME's instance; then its rows and version.</summary>
		public static string Store(string store, string what)
		{
			Type manager = Manager(store);
			if (manager == null) return "no store " + store;
			var instance = (DataBase.IManagerBase)manager.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
			string loaded = "";
			if (what == "save") instance.Save();
			else if (what == "clear") instance.Clear();
			else if (what == "load") loaded = "Load " + instance.Load() + ": ";
			else return "usage: store STORE save|clear|load";
			return loaded + instance.DatebaseNameWithLocale + " " + manager.GetProperty("Count", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null) + " rows, version " + instance.MasterVersion;
		}

		/// <summary>The row of store NAME (NameDataManager) by id, or by key when it is not a number.</summary>
		public static string Row(string store, string idOrKey)
		{
			Type manager = Manager(store);
			if (manager == null) return "no store " + store;
			int id;
			object arg = int.TryParse(idOrKey, out id) ? (object)id : idOrKey;
			MethodInfo get = manager.GetMethod("Get", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, new[] { arg.GetType() }, null);
			object row = get.Invoke(null, new[] { arg });
			return row == null ? "no row " + idOrKey + " in " + store : JsonHelper.Serialize(JsonHelper.ToJson(row));
		}
	}
}
