/*
 * Loads the EquipMeta text resource once, as JSON keyed by equipment id, into a static shared
 * instance read by the inventory.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class MetadataContainer
{
	public static MetadataContainer instance = new MetadataContainer();

	// 장비 번호 -> 이미지, 종류
	public Dictionary<int, EquipMeta> EquipMetas = JsonConvert.DeserializeObject<Dictionary<int, EquipMeta>>((Resources.Load("EquipMeta") as TextAsset).text);
}

public class EquipMeta
{
	public string img_name;
	public int category;		// 1~9 장비 슬롯, 100 재료
}
