/*
 * Tests single scripts placed on GameObjects made in the test, using Host to reset the scene, run
 * frames and simulate collisions. The GA_User tests clear the static GA_Queue and check which
 * fields each NewUser overload queues. The rest check MD5Wrapper, the UniWebView helpers and cube
 * demo, XScaleModifayer, the billing status bar and video metadata.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// The small first-commit scripts on objects made with the Unity stand-in (Part G).
public class ScriptTests
{
	/// <summary>
	/// Maps a field type to the key used in the queued parameters.
	/// </summary>
	static string Field(GA_ServerFieldTypes.FieldType f) { return GA_ServerFieldTypes.Fields[f]; }

	[Fact]
	public void NewUserQueuesTheGivenFields()
	{
		// The queue is static, so clearing it first keeps the counts to this test's calls.
		GA_Queue.Queue.Clear();
		GA_User user = new GA_User();
		// Only the given values are queued: gender as the char 'M' or 'F', and numbers as strings.
		// A friend count of 0 is kept as "0", while in the third call a birth year of 0 and
		// Unknown gender add nothing.
		user.NewUser(GA_User.Gender.Male, 1990, 0);
		user.NewUser(GA_User.Gender.Female, null, null, "ios1", null, "ANDROID", null, null, null, null, "ad1");
		user.NewUser(GA_User.Gender.Unknown, 0, null, null, null, null, null, null, null, null, "pub", null, null, null, null, null, "fb1", null);
		Assert.Equal(3, GA_Queue.Queue.Count);
		Hashtable a = GA_Queue.Queue[0].Parameters, b = GA_Queue.Queue[1].Parameters, c = GA_Queue.Queue[2].Parameters;
		Assert.Equal(3, a.Count);
		Assert.Equal('M', a[Field(GA_ServerFieldTypes.FieldType.Gender)]);
		Assert.Equal("1990", a[Field(GA_ServerFieldTypes.FieldType.Birth_year)]);
		Assert.Equal("0", a[Field(GA_ServerFieldTypes.FieldType.Friend_Count)]);
		Assert.Equal(4, b.Count);
		Assert.Equal('F', b[Field(GA_ServerFieldTypes.FieldType.Gender)]);
		Assert.Equal("ios1", b[Field(GA_ServerFieldTypes.FieldType.Ios_id)]);
		Assert.Equal("ANDROID", b[Field(GA_ServerFieldTypes.FieldType.Platform)]);
		Assert.Equal("ad1", b[Field(GA_ServerFieldTypes.FieldType.AndroidAdID)]);
		Assert.Equal(2, c.Count);
		Assert.Equal("pub", c[Field(GA_ServerFieldTypes.FieldType.InstallPublisher)]);
		Assert.Equal("fb1", c[Field(GA_ServerFieldTypes.FieldType.FacebookID)]);
	}

	[Fact]
	public void EmptyUserQueuesNothing()
	{
		GA_Queue.Queue.Clear();
		GA_User user = new GA_User();
		// Calls that give only Unknown gender, 0 and nulls queue no item at all.
		user.NewUser(GA_User.Gender.Unknown, 0, null);
		user.NewUser(GA_User.Gender.Unknown, null, null, null, null, null, null, null, null, null, null);
		user.NewUser(GA_User.Gender.Unknown, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
		Assert.Empty(GA_Queue.Queue);
	}

	[Fact]
	public void Md5SumIsLowerHex()
	{
		// Digests come back as 32 lowercase hex characters.
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5Wrapper.Md5Sum(""));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
	}

	[Fact]
	public void UniWebViewHelpers()
	{
		UniWebViewEdgeInsets a = new UniWebViewEdgeInsets(1, 2, 3, 4);
		// Equality compares all four insets by value and by position, so reversed values differ,
		// and == and != accept null operands.
		Assert.True(a == new UniWebViewEdgeInsets(1, 2, 3, 4));
		Assert.Equal(a.GetHashCode(), new UniWebViewEdgeInsets(1, 2, 3, 4).GetHashCode());
		Assert.True(a != new UniWebViewEdgeInsets(1, 2, 3, 5));
		Assert.True(a != new UniWebViewEdgeInsets(4, 3, 2, 1));
		Assert.False(a.Equals(null));
		UniWebViewEdgeInsets none = null;
		Assert.True(none == null);
		Assert.True(none != a);
		// Outside a retina iOS device this reports false.
		Assert.False(UniWebViewHelper.RunningOnRetinaIOS());
	}

	[Fact]
	public void CubeHittingTargetAlertsTheDemo()
	{
		Host.Reset();
		GameObject view = new GameObject("View");
		UniWebDemo demo = view.AddComponent<UniWebDemo>();
		UniWebView web = view.AddComponent<UniWebView>();
		GameObject cube = new GameObject("Cube");
		cube.AddComponent<UniWebViewCube>().webViewDemo = demo;
		// The frames run before the hits set the elapsed time that both alerts report.
		Host.RunFrames(11);
		// A hit on an object not named Target sends no script.
		Host.Collide(cube, new GameObject("Wall"));
		Assert.Empty(web.Scripts);
		// The first Target hit sends the first-hit alert, and a later Target hit sends the plain
		// one.
		Host.Collide(cube, new GameObject("Target"));
		Host.Collide(cube, GameObject.Find("Target"));
		Assert.Equal(new[] { "alert('First hit after 0.20 s');", "alert('Hit after 0.20 s');" }, web.Scripts);
	}

	[Fact]
	public void XScaleFitsTheScreenShare()
	{
		Host.Reset();
		float share = Screen.width / 10f;
		float[] widths = { share / 2, share / 2, share * 3 };
		// Each x scale is set to the tenth of screen width. Example: width share/2 doubles, so y
		// goes from 5 to 10. scaleDownOnly keeps the narrow one at share/2 and shrinks the wide
		// one from 3×share to share.
		XScaleModifayer[] x = widths.Select(w => { GameObject go = new GameObject(); go.transform.localScale = new Vector3(w, 5, 1); return go.AddComponent<XScaleModifayer>(); }).ToArray();
		x[1].scaleDownOnly = x[2].scaleDownOnly = true;
		Host.RunFrames(2);
		Assert.Equal(share, x[0].transform.localScale.x, 3);
		Assert.Equal(10f, x[0].transform.localScale.y, 3);
		Assert.Equal(share / 2, x[1].transform.localScale.x, 3);
		Assert.Equal(share, x[2].transform.localScale.x, 3);
	}

	[Fact]
	public void StatusBarGetsTheBillingText()
	{
		Host.Reset();
		UM_ExampleStatusBar bar = new GameObject("Bar").AddComponent<UM_ExampleStatusBar>();
		new GameObject("Billing").AddComponent<UM_BillingExample>();
		Host.Frame();
		// The billing example writes its loaded text to the bar; the static text matches it, and
		// only one bar exists.
		Assert.Equal("Unified billing exmple scene loaded", bar._text);
		Assert.Equal(bar._text, UM_ExampleStatusBar.text);
		Assert.Single(Object.FindObjectsOfType(typeof(UM_ExampleStatusBar)));
	}

	[Fact]
	public void VideoMetaDataPairsKeysAndValues()
	{
		Host.Reset();
		VideoRecording rec = new GameObject().AddComponent<VideoRecording>();
		Host.Frame();
		// Keys and values pair by index.
		rec.SetMetaData(new[] { "level", "moves" }, new[] { "3", "40" });
		Assert.Equal("3", Everyplay.Metadata["level"]);
		Assert.Equal("40", Everyplay.Metadata["moves"]);
	}
}
