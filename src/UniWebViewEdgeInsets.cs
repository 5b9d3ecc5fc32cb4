using System;
using UnityEngine;

/// <summary>
/// Edge insets is to specify the padding of the content in native soruce code foundmation.
/// </summary>
[Serializable]
public class UniWebViewEdgeInsets {

	/// <summary>
	/// The top edge. When applied to webview, it will be the top padding in pixel.
	/// </summary>
	public int top = 0;

    /// <summary>
    /// The left edge. When applied to webview, it will be the left padding in pixel.
    /// </summary>
    public int left = 0;

    /// <summary>
    /// The bottom edge. When applied to webview, it will be the bottom padding in pixel.
    /// </summary>
    public int bottom = 0;

    /// <summary>
    /// The right edge. When applied to webview, it will be the right padding in pixel.
    /// </summary>
    public int right = 0;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
        
		top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
	
	/// <summary>
	/// Hashes the sum, so equal insets always hash alike. Different ones may too: (1,2,3,4) and
	/// (4,3,2,1) both give 10.
	/// </summary>
	public override int GetHashCode() {
		
		return (top+left+bottom+right).GetHashCode();
	}
	
	public override bool Equals (object obj)
	{	
		// Requires the exact same runtime type, so a subclass instance never equals a base one.
		if (obj == null || GetType() != obj.GetType())
			return false;
		
		UniWebViewEdgeInsets insets = (UniWebViewEdgeInsets)obj;
		return (top == insets.top && left == insets.left && bottom == insets.bottom && right == insets.right);
	}
	
	/// <summary>
	/// Both operators defer to Equals and compare all four edges rather than references; null
	/// equals only null.
	/// </summary>
	public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		
		return object.Equals(inset1, inset2);
	}
	
	public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		
		return !object.Equals(inset1, inset2);
	}
}
