/*
 * Holds one lazily created image list loaded from the component's resources. GetImageIndex maps a
 * CopyItem subtype to an enum value whose integer is an image position, and GetIcon returns the
 * image at that position.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BitCopy.Items;
using Support;

namespace BitCopy;

/// <summary>Contains components for general file storage functions.</summary>
[ToolboxItem(false)]
public class FileStorageResources : Component {
	/// <summary>
	/// The member order must match the keys set in InitializeComponent, from 0 for the empty image
	/// to 5 for the mapped image.
	/// </summary>
	public enum StorageTypeImageListIndex {
		NoImage,
		FixedDrive,
		RemovableDrive,
		NetworkDrive,
		RemovableDisk,
		MappedDrive
	}

	private IContainer components;
	private ImageList _driveList;

	private static FileStorageResources _instance;
	internal static FileStorageResources Instance => _instance ?? (_instance = new FileStorageResources());

	private FileStorageResources() {
		InitializeComponent();
	}

	private void InitializeComponent() {
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(FileStorageResources));
		_driveList = new ImageList(components);
		// 
		// _driveList
		// 
		_driveList.ImageStream = (ImageListStreamer)resources.GetObject("_driveList.ImageStream");
		_driveList.TransparentColor = Color.Transparent;
		_driveList.Images.SetKeyName(0, "none.gif");
		_driveList.Images.SetKeyName(1, "hd.gif");
		_driveList.Images.SetKeyName(2, "rardrive.gif");
		_driveList.Images.SetKeyName(3, "net.gif");
		_driveList.Images.SetKeyName(4, "brief.gif");
		_driveList.Images.SetKeyName(5, "mapped.gif");
	}

	internal StorageTypeImageListIndex GetImageIndex(CopyItem storage) {
		// Null input, or a type matching no test, returns NoImage (index 0).
		StorageTypeImageListIndex storageImageList = StorageTypeImageListIndex.NoImage;
		if (storage != null) {
			if (storage is ChildCopyItem) {
				// A program store gets index 2 and any other ChildCopyItem gets index 1; the first
				// type test that matches wins.
				storageImageList = (((ChildCopyItem)storage).IsProgramStore) ? StorageTypeImageListIndex.RemovableDrive : StorageTypeImageListIndex.FixedDrive;
			} else if (storage is ShareItem) {
				storageImageList = StorageTypeImageListIndex.NetworkDrive;
			} else if (storage is DriveItem) {
				storageImageList = StorageTypeImageListIndex.MappedDrive;
			} else if (storage is FileItem) {
				storageImageList = StorageTypeImageListIndex.RemovableDisk;
			}
		}
		return storageImageList;
	}

	internal Image GetIcon(CopyItem storage) {
		return _driveList.Images[(int)GetImageIndex(storage)];
	}
}
