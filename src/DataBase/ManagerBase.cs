/*
 * Lazily creates one manager per TManager type that holds master rows of TData, indexed by their
 * public id field and, when there is one, a string key field. Instance builds the manager and
 * calls Load, which prefers a JSON copy under persistentDataPath/Master written by Save and falls
 * back to the bundled Resources asset. Setup parses the whole row array before it replaces any
 * table, and it keeps the text so that Save can write it back with its version. Reset drops the
 * instance so the next static call loads again.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DataBase
{
	/// <summary>
	/// マスターデータの入れ物。行は id (定数表は key) で引く。
	/// 同梱の Resources/Master/&lt;DatabaseName&gt;.json か、Save で persistentDataPath に書いた写しから読む。
	/// </summary>
	public abstract class ManagerBase<TManager, TData> : IManagerBase
		where TManager : ManagerBase<TManager, TData>, new()
		where TData : DataBasis, new()
	{
		private static TManager instance;

		/// <summary>
		/// 保存名に付ける地域。
		/// </summary>
		private const Region REGION = Region.JP;

		protected readonly List<TData> datas = new List<TData>();
		private readonly Dictionary<int, TData> idTable = new Dictionary<int, TData>();
		private readonly Dictionary<string, TData> keyTable = new Dictionary<string, TData>();
		private string sourceText;

		/// <summary>
		/// 初めて読まれたときに作られ、データを Load する。
		/// </summary>
		public static TManager Instance {
			get {
				if (instance == null) {
					instance = new TManager();
					instance.Load();
				}
				return instance;
			}
		}

		public static bool IsExistInstance {
			get { return instance != null; }
		}

		public static int Count {
			get { return Instance.datas.Count; }
		}

		/// <summary>
		/// 無い id は null。
		/// </summary>
		public static TData Get(int id)
		{
			TData data;
			return Instance.idTable.TryGetValue(id, out data) ? data : null;
		}

		/// <summary>
		/// 無い key は null。
		/// </summary>
		public static TData Get(string key)
		{
			TData data;
			return Instance.keyTable.TryGetValue(key, out data) ? data : null;
		}

		public static bool ContainsId(string key)
		{
			// Checks the string key table, the same one Get(string) reads.
			return Instance.keyTable.ContainsKey(key);
		}

		/// <summary>
		/// 中身を捨て、次に使われたときに読み直す。
		/// </summary>
		public void Reset()
		{
			Clear();
			// Clear empties this object, and dropping the static reference makes Instance build a
			// new one and Load again.
			instance = null;
		}

		/// <summary>
		/// 既定ではデータクラス名から Data を除いた名前。
		/// </summary>
		public virtual string DatabaseName {
			get {
				string name = typeof(TData).Name;
				// For example, CupScheduleData gives CupSchedule, and a name without the Data
				// suffix is used whole.
				return name.EndsWith("Data") ? name.Substring(0, name.Length - 4) : name;
			}
		}

		public string DatebaseNameWithLocale {
			// The saved file name adds the region's numeric value, while LocalSetup reads the
			// bundled asset by DatabaseName alone.
			get { return DatabaseName + "_" + (int)REGION; }
		}

		public int MasterVersion { get; private set; }

		private string SavePath {
			get { return Path.Combine(Path.Combine(Application.persistentDataPath, "Master"), DatebaseNameWithLocale + ".json"); }
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
			// The rows are parsed again from sourceText so the file nests them as an array; with
			// nothing loaded it writes an empty array.
			var file = new Dictionary<string, object> { { "version", MasterVersion }, { "rows", JsonHelper.Parse(sourceText ?? "[]") } };
			File.WriteAllText(SavePath, JsonHelper.Serialize(file));
		}

		/// <summary>
		/// 保存した写しがあればそれを、無ければ同梱のデータを読む。
		/// </summary>
		public bool Load()
		{
			if (File.Exists(SavePath)) {
				var file = JsonHelper.Parse(File.ReadAllText(SavePath)) as IDictionary;
				// If the copy is not a JSON object or its rows fail Setup, loading falls through
				// to the bundled asset.
				if (file != null && Setup(JsonHelper.Serialize(file["rows"]), System.Convert.ToInt32(file["version"]))) {
					return true;
				}
			}
			LocalSetup();
			// Success is judged only by row count, so a bundled empty array also returns false.
			return datas.Count > 0;
		}

		public void Clear()
		{
			datas.Clear();
			idTable.Clear();
			keyTable.Clear();
			sourceText = null;
			MasterVersion = 0;
		}

		public void LocalSetup()
		{
			var asset = Resources.Load("Master/" + DatabaseName) as TextAsset;
			if (asset == null) {
				// Without a bundled asset the current contents stay as they are.
				return;
			}
			// Bundled data always gets version 0.
			Setup(asset.text, 0);
		}

		/// <summary>
		/// 行の JSON 配列を読む。読めなければ false で、中身は変えない。
		/// </summary>
		public bool Setup(string text, int version)
		{
			var rows = new List<TData>();
			try {
				// Any parse or cast failure, including text that is not an array, returns before
				// Clear, so the old rows survive.
				foreach (object row in (IList)JsonHelper.Parse(text)) {
					rows.Add((TData)JsonHelper.FromJsonValue(row, typeof(TData)));
				}
			}
			catch (System.Exception) {
				return false;
			}
			Clear();
			foreach (TData row in rows) {
				datas.Add(row);
				var idField = typeof(TData).GetField("id");
				if (idField != null) {
					// With duplicate ids the table keeps the last row while datas keeps both; a
					// TData without an id field is reachable only through datas.
					idTable[System.Convert.ToInt32(idField.GetValue(row))] = row;
				}
				var keyField = typeof(TData).GetField("key");
				if (keyField != null && keyField.GetValue(row) != null) {
					// Rows whose key is null are left out of the key table.
					keyTable[(string)keyField.GetValue(row)] = row;
				}
			}
			sourceText = text;
			MasterVersion = version;
			return true;
		}

		public void DumpLog()
		{
			foreach (TData row in datas) {
				Debug.Log(DatabaseName + " " + JsonHelper.Serialize(JsonHelper.ToJson(row)));
			}
		}

		public void DeleteFile()
		{
			if (File.Exists(SavePath)) {
				File.Delete(SavePath);
			}
		}
	}
}
