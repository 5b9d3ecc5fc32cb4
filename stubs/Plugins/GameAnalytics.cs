// Stand-in for the GameAnalytics Unity SDK: field names of the server, and a queue of events kept for reading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GA
{
	public static void LogWarning(string msg) { Debug.LogWarning(msg); }
}

public static class GA_ServerFieldTypes
{
	public enum FieldType
	{
		Gender, Birth_year, Friend_Count, Ios_id, Android_id, Platform, Device, Os, OsVersion, Sdk,
		InstallPublisher, InstallSite, InstallCampaign, InstallAdgroup, InstallAd, InstallKeyword, FacebookID, AndroidAdID
	}

	/// <summary>Each field's name on the wire: the enum name in snake_case (OsVersion -> os_version, FacebookID -> facebook_id).</summary>
	public static readonly Dictionary<FieldType, string> Fields = Enum.GetValues(typeof(FieldType)).Cast<FieldType>()
		.ToDictionary(f => f, f => Regex.Replace(f.ToString(), "(?<=[a-z0-9])(?=[A-Z])", "_").ToLowerInvariant());
}

public static class GA_Submit
{
	public enum CategoryType { GA_User }

	public class Item
	{
		public CategoryType Type;
		public Hashtable Parameters;
		public int Count = 1;
	}
}

public static class GA_Queue
{
	/// <summary>The events queued for sending, in order (nothing is sent).</summary>
	public static readonly List<GA_Submit.Item> Queue = new List<GA_Submit.Item>();

	/// <summary>stack: an equal event of the same type already queued counts once more instead of being queued again.</summary>
	public static void AddItem(Hashtable parameters, GA_Submit.CategoryType type, bool stack)
	{
		GA_Submit.Item same = stack ? Queue.Find(i => i.Type == type && i.Parameters.Count == parameters.Count
			&& parameters.Keys.Cast<object>().All(k => i.Parameters.ContainsKey(k) && Equals(i.Parameters[k], parameters[k]))) : null;
		if (same != null) same.Count++;
		else Queue.Add(new GA_Submit.Item { Type = type, Parameters = parameters });
	}
}
