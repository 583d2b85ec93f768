/*
 * Shows one item gacha history record in a list row: the item image, the item name with count, the
 * gacha name, the reward package name, and the date and time split from the record's timestamp.
 * The text comes from ItemDataManager, ItemGachaDataManager and ItemGachaRewardDataManager lookups
 * keyed by the record's ids. The image is loaded by the item's image_id from the cached ITEM asset
 * bundle, and a Resources-based loader sits alongside it.
 */
using System;
using UnityEngine;
using DataBase;
using LoadStatus;

public class GachaItemListPanel : MonoBehaviour
{
	public delegate void Callback(int _index, ItemGatyaHistoryData _data, int _result);

	//モデル.
	public UnityEngine.Renderer m_ImageRenderer;
	public Label m_ItemNameLabel;
	public Label m_CampaignNameLabel;
	public Label m_RankLabel;
	public Label m_DateLabel;
	public Label m_TimeLabel;

	int index;
	ItemGatyaHistoryData data;

	Callback callback;

	/// <summary>
	/// 表示の設定を行います.
	/// </summary>
	public void SetData(int _index, ItemGatyaHistoryData _data, Callback _callback)
	{
		// A null record leaves the row showing what it held before, and the stored callback is not
		// replaced.
		if (null != _data)
		{
			this.index = _index;
			this.data = _data;

			//デバッグ用にID出力
			Debug.Log("<color=yellow>" + data.id + "</color>");
			Debug.Log(ItemDataManager.Get(data.item_id).name + "x" + data.item_count);
			Debug.Log(ItemGachaDataManager.Get(data.item_gacha_id).name);
			Debug.Log(ItemGachaRewardDataManager.Get(data.item_gacha_reward_id).package_name);

			string assetPath = string.Empty;
			assetPath += ItemDataManager.Get(data.item_id).image_id;

			this.m_ImageRenderer.material.mainTexture = loadImageFromAssetBundle(assetPath);

			//アイテム名
			this.m_ItemNameLabel.Text = ItemDataManager.Get(data.item_id).name + " x " + data.item_count;

			//キャンペーン名
			this.m_CampaignNameLabel.Text = ItemGachaDataManager.Get(data.item_gacha_id).name;

			//ランク名
			this.m_RankLabel.Text = String.IsNullOrEmpty(ItemGachaRewardDataManager.Get(data.item_gacha_reward_id).package_name) ? string.Empty : ItemGachaRewardDataManager.Get(data.item_gacha_reward_id).package_name;

			//日付と時刻
			String[] separateDateTime = data.created_at.Split(' ');
			// The first space-separated part of created_at goes to the date label and the second
			// to the time label, so the value needs at least one space.
			this.m_DateLabel.Text = separateDateTime[0];
			this.m_TimeLabel.Text = separateDateTime[1];

			this.callback = _callback;
		}
	}

	/// <summary>
	/// Deactivates the children through GameStateManager first, then the row object and its whole
	/// hierarchy.
	/// </summary>
	public void Hide()
	{
		GameStateManager.DeactivateChildren(this.gameObject, false);
		this.gameObject.SetActiveRecursively(false);
	}

	private UnityEngine.Texture loadImageFromAssetBundle(string path)
	{
		// The ITEM bundle is taken from ResourceLoaderCache and, when present, released right
		// after the single Load, so each row takes and returns the cache entry once.
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;
		UnityEngine.Texture ret = null;
		if (null != bundle)
		{
			ret = bundle.Load(path) as UnityEngine.Texture;
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());
		}

		// A missing bundle and a missing texture both end here, logging the path and returning
		// null, which leaves the renderer with no texture.
		if (null == ret)
		{
			Debug.LogError("InBoxListItem#loadImage not found path=" + path);
		}

		return ret;
	}

	/// <summary>
	/// Loads the texture from Resources instead of the bundle, with the same logging when nothing
	/// is found.
	/// </summary>
	private UnityEngine.Texture loadImageFromResource(string path)
	{
		UnityEngine.Texture ret = Resources.Load(path) as UnityEngine.Texture;

		if (null == ret)
		{
			Debug.LogError("InBoxListItem#loadImage not found path=" + path);
		}

		return ret;
	}
}
