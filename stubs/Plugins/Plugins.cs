// Stand-ins for the game's plug-ins: the secure-value type (ISecureValue<T>, SecureValues),
// UniRx (only its namespace is named), SocialConnector (the share sheet: prints what is shared)
// and HyphenationJpn (Japanese line breaking: with no layout, the text is kept as it is).
using System;
using UnityEngine;
using UnityEngine.UI;

public interface ISecureValue<T>
{
	T Value { get; set; }
}

public static class SecureValues
{
	/// <summary>A uint kept masked in memory, as the plug-in keeps it away from memory editors.</summary>
	public static ISecureValue<uint> UInt(uint value) { return new SecureUInt { Value = value }; }

	class SecureUInt : ISecureValue<uint>
	{
		readonly uint key = (uint)new System.Random().Next();
		uint masked;
		public uint Value {
			get { return masked ^ key; }
			set { masked = value ^ key; }
		}
	}
}

[RequireComponent(typeof(Text))]
public class HyphenationJpn : MonoBehaviour
{
	/// <summary>Sets the text of this object's Text.</summary>
	public void GetText(string str) { GetComponent<Text>().text = GetString(str); }
	public string GetString(string str) { return str ?? string.Empty; }
}

namespace UniRx
{
	/// <summary>Marks the namespace; the game names UniRx but calls none of it.</summary>
	public static class Observable { }
}

namespace SocialConnector
{
	public static class SocialConnector
	{
		/// <summary>Prints what the share sheet would be handed.</summary>
		public static void Share(string text, string url = null, string textureUrl = null)
		{
			Console.WriteLine("share: " + text + " " + url + " " + textureUrl);
		}
	}
}
