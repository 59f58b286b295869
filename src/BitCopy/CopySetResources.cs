using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Support;

namespace BitCopy {
	/// <summary>
	/// Holds the images that mark what a copy sets grid row is: an absolute or a relative copy set,
	/// a group or a link. The art is not part of this source, so each image is a blank placeholder.
	/// </summary>
	[ToolboxItem(false)]
	public class CopySetResources : Component {
		/// <summary>The enum value is the image index.</summary>
		public enum CopySetImageListIndex {
			NoImage,
			AbsoluteCopySet,
			RelativeCopySet,
			CopyGroup,
			CopySetLink
		}

		private IContainer components;
		private ImageList _setList;

		private static CopySetResources _instance;
		/// <summary>
		/// Lazily created on first use and kept for the life of the process; the check is not
		/// synchronised, so first access should come from the UI thread.
		/// </summary>
		internal static CopySetResources Instance => _instance ?? (_instance = new CopySetResources());

		private CopySetResources() {
			InitializeComponent();
		}

		private void InitializeComponent() {
			components = new Container();
			_setList = new ImageList(components);
			_setList.TransparentColor = Color.Transparent;
			for (int i = 0; i <= (int)CopySetImageListIndex.CopySetLink; i++) {
				_setList.Images.Add(new Bitmap(16, 16));
			}
		}

		/// <summary>The same order as CopyNodeBase.GetKindLabel: absolute before relative.</summary>
		private CopySetImageListIndex GetImageIndex(CopyNodeBase node) {
			CopySetImageListIndex index = CopySetImageListIndex.NoImage;
			object target = node.GetTarget();
			if (target is AbsoluteCopySet) {
				index = CopySetImageListIndex.AbsoluteCopySet;
			} else if (target is RelativeCopySet) {
				index = CopySetImageListIndex.RelativeCopySet;
			} else if (target is CopyGroup) {
				index = CopySetImageListIndex.CopyGroup;
			} else if (target is CopySetLink) {
				index = CopySetImageListIndex.CopySetLink;
			}
			return index;
		}

		internal Image GetImage(CopyNodeBase node) {
			return _setList.Images[(int)GetImageIndex(node)];
		}
	}
}
