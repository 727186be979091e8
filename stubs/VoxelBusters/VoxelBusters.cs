// Stand-in for VoxelBusters Native Plugins sharing (NPBinding.UI, NPBinding.Sharing, ShareSheet): records and logs
// what was shared and reports the sheet closed.
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eShareResult
	{
		CLOSED
	}

	public delegate void SharingCompletion(eShareResult _result);

	public class ShareSheet
	{
		public string Text { get; set; }

		/// <summary>The image given to AttachImage (null if none).</summary>
		public Texture2D image { get; private set; }

		public void AttachImage(Texture2D texture) { image = texture; }
	}

	public class UI
	{
		public void SetPopoverPointAtLastTouchPosition() { }
	}

	public class Sharing
	{
		/// <summary>Stand-in only (host-side record): every sheet shown, oldest first.</summary>
		public static readonly List<ShareSheet> shared = new List<ShareSheet>();

		/// <summary>Stand-in only (host-side record): the last sheet shown, or null.</summary>
		public static ShareSheet lastSheet
		{
			get { return shared.Count > 0 ? shared[shared.Count - 1] : null; }
		}

		/// <summary>Records the sheet, logs it and reports it closed at once.</summary>
		public void ShowView(ShareSheet sheet, SharingCompletion onCompletion)
		{
			shared.Add(sheet);
			Debug.Log("Sharing (stand-in): \"" + (sheet == null ? null : sheet.Text) + "\""
				+ (sheet != null && sheet.image != null ? " with image " + sheet.image.width + "x" + sheet.image.height : ""));
			if (onCompletion != null) onCompletion(eShareResult.CLOSED);
		}
	}

	public static class NPBinding
	{
		static readonly UI ui = new UI();
		static readonly Sharing sharing = new Sharing();

		public static UI UI { get { return ui; } }
		public static Sharing Sharing { get { return sharing; } }
	}
}
