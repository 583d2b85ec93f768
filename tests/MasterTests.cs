/*
 * Saves a master-data store, clears it, loads it back and deletes the saved file. Loading with no
 * saved file goes back to the data shipped with the game, which `shipped` records. It then checks
 * that lookups with unknown keys return the given default or the key itself.
 */
using Xunit;

public class MasterTests : HostTest
{
	[Fact]
	public void StoreIsSavedClearedAndLoadedBackFromTheSavedCopy()
	{
		var store = SkillDataManager.Instance;
		store.LocalSetup();
		int shipped = SkillDataManager.Count;
		// Replaces the shipped skills with a single row at master version 7. Id 12 is absent, so
		// it looks up as null after loading.
		Assert.True(store.Setup("[{\"id\":11,\"skill_id\":1,\"level\":1,\"name\":\"saved\"}]", 7));
		store.Save();
		store.Clear();
		Assert.Equal(0, SkillDataManager.Count);
		Assert.True(store.Load());
		Assert.Equal("saved", SkillDataManager.Get(11).name);
		Assert.Equal(7, store.MasterVersion);
		Assert.Null(SkillDataManager.Get(12));
		store.DeleteFile();
		store.Load();
		Assert.Equal(shipped, SkillDataManager.Count);
		Assert.Equal("{\"key\":\"PLAY_RANDOM_FACTOR\",\"value\":1.2}", Run("master MatchConstant PLAY_RANDOM_FACTOR"));
		Assert.Equal(0.5f, MatchConstantDataManager.GetFloat("NOT_A_KEY", 0.5f));
		Assert.Equal("NOT_A_KEY", TextDataManager.Change("NOT_A_KEY"));
	}

	[Fact]
	public void SkillIsNamedByTypeAndLevel()
	{
		Assert.Equal("Dribbling Lv3", Run("skillname 2 3"));
	}
}
