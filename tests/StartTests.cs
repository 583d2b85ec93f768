using System.Collections;
using System.Collections.Generic;
using Host;
using Network;
using PlayerAvatar;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	public class Probe : MonoBehaviour
	{
		public static List<string> Calls = new List<string>();
		void Awake() { Calls.Add("Awake"); }
		void OnEnable() { Calls.Add("OnEnable"); }
		void Start() { Calls.Add("Start"); StartCoroutine(Routine()); }
		void Update() { Calls.Add("Update"); }
		IEnumerator Routine() { Calls.Add("co1"); yield return null; Calls.Add("co2"); }
		void OnDestroy() { Calls.Add("OnDestroy"); }
	}

	[Fact]
	public void BootRunsFramesAndShowsTheScene()
	{
		Engine.Reset();
		Shell.Setup();
		Shell.Start("Boot");
		int start = Engine.FrameCount;
		Assert.Equal("", Shell.Execute("frames 3"));
		Assert.Equal(start + 3, Engine.FrameCount);
		Assert.Equal("Network\nBoot", Shell.Execute("show"));
	}

	[Fact]
	public void ScriptsGetUnitysLifecycleAndDestroyedObjectsEqualNull()
	{
		Engine.Reset();
		Probe.Calls.Clear();
		var go = new GameObject("probe");
		go.AddComponent<Probe>();
		Assert.Equal(new[] { "Awake", "OnEnable" }, Probe.Calls);
		Engine.Step(2);
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "co1", "Update", "co2", "Update" }, Probe.Calls);
		Object.Destroy(go);
		Assert.False(go == null);
		Engine.Step();
		Assert.True(go == null);
		Assert.Contains("OnDestroy", Probe.Calls);
	}

	[Fact]
	public void StatusNumbersMapToStatusCodes()
	{
		Assert.Equal(StatusCode.Success, StatusCodeUtil.Change(0));
		Assert.Equal(StatusCode.USER_NOT_FOUND, StatusCodeUtil.Change(6));
		Assert.Equal(StatusCode.UNKNOWN_ERROR, StatusCodeUtil.Change(987654));
	}

	[Fact]
	public void AvatarPartsAndAnimationsNameThemselves()
	{
		Assert.Equal("field_shirt_{0:d2}_{1:d2}", BodyPart.Shirt.GetNameFormat(PlayerType.FieldPlayer));
		Assert.Equal("keeper_shirt_{0:d2}_{1:d2}", BodyPart.Shirt.GetNameFormat(PlayerType.GoalKeeper));
		Assert.Equal(4, BodyPart.Shirt.GetMaterialIndex(PlayerType.FieldPlayer));
		Assert.Equal(-1, BodyPart.Gloves.GetMaterialIndex(PlayerType.FieldPlayer));
		Assert.Equal("head", MainPart.Head.GetIdnt());
		Assert.Equal("head{0:d3}", MainPart.Head.GetNameFormat());
		Assert.Equal("applauseGK", AnimationId.G_Applause.GetLabel());
		Assert.Equal("get_user", LabelAttributeBase.Get<UrlAttribute>(Command.GetUser));
	}
}
