/*
 * Inspector-serializable sprite tables for adventure map nodes: each IconsWorck holds named
 * IconsNode entries, and IconsNode and ArumsWorck each tag a sprite array with a TypeNode.
 */
using UnityEngine;

namespace Adventure {
	public enum TypeNode
	{
		level,
		bossSpecial,
		boss
	}

	[System.Serializable]
	public struct ArumsWorck
	{
		public string name;
		public TypeNode type;
		public Sprite[] arums;
	}

	[System.Serializable]
	public struct IconsNode
	{
		public string name;
		public TypeNode type;
		public Sprite[] icons;
	}

	[System.Serializable]
	public struct IconsWorck
	{
		public string name;
		public IconsNode[] icons;
	}
}
