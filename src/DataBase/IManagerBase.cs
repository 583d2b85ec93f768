/*
 * Contract for a named, versioned store that can save, load, clear, set up from text, log and
 * delete its file.
 */
namespace DataBase
{
	public interface IManagerBase
	{
		string DatabaseName { get; }

		string DatebaseNameWithLocale { get; }

		int MasterVersion { get; }

		void Save();

		bool Load();

		void Clear();

		void LocalSetup();

		bool Setup(string text, int version);

		void DumpLog();

		void DeleteFile();
	}
}
