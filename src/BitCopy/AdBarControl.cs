/*
 * Shows a rotating one-line tip with an icon, picked at random from a fixed table of labelled
 * entries, and opens a category-specific address when the tip is clicked. Each entry's category is
 * used as an integer index into both the image list and the title table, so the icon, tooltip text
 * and click target all follow from one category value. PickRandomAd runs once at construction and
 * again on every timer tick, and it stores the chosen index in ad_index for Navigate to reuse.
 * RefreshTooltipState applies the configuration: it turns tooltips on or off and shows or hides
 * the bar. Hiding the bar also stops the rotation timer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Localization;
using Support;

namespace BitCopy {
	public class AdBarControl: UserControl {
		/// <summary>
		/// One generator is kept for the control's lifetime and shared by every pick.
		/// </summary>
		readonly Random rng = new Random();
		/// <summary>
		/// Stays -1 until the first pick, then holds the index into Favorites that Navigate reads
		/// on click.
		/// </summary>
		int ad_index=-1;

		private System.ComponentModel.IContainer components;
		private Label tipLabel;
		private ToolTip tipToolTip;
		private PictureBox pictureBox;
		private System.Windows.Forms.Timer adTimer;
		private ImageList imageList;

		/// <summary>
		/// The numeric value of each category is used directly as an index into imageList.Images
		/// and adtitle_by_type, with Category0 = 0 through Category9 = 9. Reordering or inserting
		/// members would pair entries with the wrong icon and title. None (-1) is not a valid
		/// index.
		/// </summary>
		private enum AdCategory { // REMEMBER THE ORDER, DO NOT CHANGE THIS!
			None = -1, Category0, Category1, Category2, Category3, Category4,
			Category5, Category6, Category7, Category8, Category9
		}
		/// <summary>
		/// Pairs a category, which selects the icon and title, with the text shown in the label.
		/// </summary>
		private class AdEntry {
			internal AdCategory Category;
			internal string Label;
			internal AdEntry(AdCategory category, string label) {
				Category=category;
				Label=label;
			}
		}

		/// <summary>
		/// Holds 133 entries, and each is equally likely per pick, so a category's weight is its
		/// entry count: Category8 appears in two runs (18 + 12 = 30), giving it 30/133, while
		/// Category4 has 6/133. Entries of the same category need not be adjacent.
		/// </summary>
		readonly AdEntry[] Favorites = {
			new AdEntry(AdCategory.Category0,		StringTable.GetString170()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString171()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString172()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString173()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString174()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString175()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString176()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString177()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString178()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString179()	),
			new AdEntry(AdCategory.Category0,		StringTable.GetString180()	),

			new AdEntry(AdCategory.Category1,		StringTable.GetString181()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString182()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString183()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString184()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString185()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString186()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString187()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString188()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString189()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString190()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString191()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString192()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString193()	),
			new AdEntry(AdCategory.Category1,		StringTable.GetString194()	),

			new AdEntry(AdCategory.Category2,		StringTable.GetString195()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString196()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString197()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString198()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString199()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString200()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString201()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString202()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString203()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString204()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString205()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString206()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString207()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString208()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString209()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString210()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString211()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString212()	),
			new AdEntry(AdCategory.Category2,		StringTable.GetString213()	),

			new AdEntry(AdCategory.Category3,		StringTable.GetString214()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString215()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString216()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString217()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString218()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString219()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString220()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString221()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString222()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString223()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString224()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString225()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString226()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString227()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString228()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString229()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString230()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString231()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString232()	),
			new AdEntry(AdCategory.Category3,		StringTable.GetString233()	),

			new AdEntry(AdCategory.Category4,		StringTable.GetString234()	),
			new AdEntry(AdCategory.Category4,		StringTable.GetString235()	),
			new AdEntry(AdCategory.Category4,		StringTable.GetString236()	),
			new AdEntry(AdCategory.Category4,		StringTable.GetString237()	),
			new AdEntry(AdCategory.Category4,		StringTable.GetString238()	),
			new AdEntry(AdCategory.Category4,		StringTable.GetString239()	),

			new AdEntry(AdCategory.Category5,		StringTable.GetString240()	),
			new AdEntry(AdCategory.Category5,		StringTable.GetString241()	),
			new AdEntry(AdCategory.Category5,		StringTable.GetString242()	),
			new AdEntry(AdCategory.Category5,		StringTable.GetString243()	),
			new AdEntry(AdCategory.Category5,		StringTable.GetString244()	),
			new AdEntry(AdCategory.Category5,		StringTable.GetString245()	),
			new AdEntry(AdCategory.Category5,		StringTable.GetString246()	),

			new AdEntry(AdCategory.Category6,		StringTable.GetString247()	),
			new AdEntry(AdCategory.Category6,		StringTable.GetString248()	),
			new AdEntry(AdCategory.Category6,		StringTable.GetString249()	),
			new AdEntry(AdCategory.Category6,		StringTable.GetString250()	),
			new AdEntry(AdCategory.Category6,		StringTable.GetString251()	),
			new AdEntry(AdCategory.Category6,		StringTable.GetString252()	),
			new AdEntry(AdCategory.Category6,		StringTable.GetString253()	),

			new AdEntry(AdCategory.Category7,		StringTable.GetString254()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString255()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString256()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString257()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString258()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString259()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString260()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString261()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString262()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString263()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString264()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString265()	),
			new AdEntry(AdCategory.Category7,		StringTable.GetString266()	),

			new AdEntry(AdCategory.Category8,		StringTable.GetString267()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString268()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString269()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString270()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString271()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString272()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString273()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString274()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString275()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString276()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString277()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString278()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString279()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString280()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString281()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString282()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString283()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString284()	),

			new AdEntry(AdCategory.Category9,		StringTable.GetString285()	),
			new AdEntry(AdCategory.Category9,		StringTable.GetString286()	),
			new AdEntry(AdCategory.Category9,		StringTable.GetString287()	),
			new AdEntry(AdCategory.Category9,		StringTable.GetString288()	),
			new AdEntry(AdCategory.Category9,		StringTable.GetString289()	),
			new AdEntry(AdCategory.Category9,		StringTable.GetString290()	),

			new AdEntry(AdCategory.Category8,		StringTable.GetString291()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString292()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString293()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString294()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString295()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString296()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString297()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString298()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString299()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString300()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString301()	),
			new AdEntry(AdCategory.Category8,		StringTable.GetString302()	)
		};

		/// <summary>
		/// Marks entries the picker must skip; no entry in the table uses it.
		/// </summary>
		const AdCategory ERROR = AdCategory.None;

		/// <summary>
		/// Holds ten titles indexed by category value 0 to 9, and this order must match AdCategory.
		/// PickRandomAd uses a title in the tooltip and Navigate uses it in the URL.
		/// </summary>
		readonly string[] adtitle_by_type = {
			StringTable.GetString160()	,
			StringTable.GetString161()	,
			StringTable.GetString162()	,
			StringTable.GetString163()	,
			StringTable.GetString164()	,
			StringTable.GetString165()	,
			StringTable.GetString166()	,
			StringTable.GetString167()	,
			StringTable.GetString168()	,
			StringTable.GetString169()	,
		};

		public AdBarControl() {
			// Must come first, because PickRandomAd touches pictureBox, imageList and tipToolTip,
			// which are created here.
			InitializeComponent();
			PickRandomAd();
		}

		/// <summary>
		/// Ties visibility and the rotation timer together, so a hidden bar never rotates and
		/// showing it restarts rotation.
		/// </summary>
		void SetBarVisible(bool b) {
			this.Visible=adTimer.Enabled=b;
		}

		/// <summary>
		/// Called when configuration changes. Tooltips follow the tray-notification setting, and
		/// the bar's visibility (and with it the timer) follows ShowAdBar.
		/// </summary>
		internal void RefreshTooltipState() {
			tipToolTip.Active=CopyScheduler.Config.ShowTrayNotifications;
			SetBarVisible(CopyScheduler.Config.ShowAdBar);
		}

		internal void PickRandomAd() {
			// In the designer the configuration and picking are skipped, so ad_index stays -1
			// there.
			if(CopyScheduler.IsDesignTime)
				return;
			// Next(Favorites.Length) yields 0 to 132, so the loop repeats only when it lands on an
			// entry tagged ERROR; with the current table it always exits after one pass.
			do {
				ad_index=rng.Next(Favorites.Length);
			} while(ad_index==-1 || Favorites[ad_index].Category ==
				ERROR);
			AdEntry fave=Favorites[ad_index];
			// Disposes the image currently shown before replacing it. The first call releases the
			// resource image set in InitializeComponent.
			pictureBox.Image?.Dispose();
			pictureBox.Image=imageList.Images[(int)fave.Category];
			tipLabel.Text=fave.Label;
			// Builds the tooltip by wrapping the category title in two fixed table strings. The
			// same text goes on both the label and the picture, since either can be clicked.
			string ad_site_link=StringTable.GetString303()+
				adtitle_by_type[(int)fave.Category]+
				StringTable.GetString158();
			tipToolTip.SetToolTip(this.tipLabel,ad_site_link);
			tipToolTip.SetToolTip(this.pictureBox,ad_site_link);
		}
		/// <summary>
		/// Only stops the timer; the bar stays visible, and a later SetBarVisible(true) restarts
		/// rotation.
		/// </summary>
		internal void StopRotation() {
			adTimer.Stop();
		}

		/// <summary>
		/// Fires every 600000 ms (ten minutes) while the timer is enabled.
		/// </summary>
		private void adTimer_Tick(object sender,EventArgs e) {
			PickRandomAd();
		}

		/// <summary>
		/// Wired to Click on both the label and the picture. The URL is a fixed prefix plus the
		/// title of the current entry's category.
		/// </summary>
		private void Navigate(object sender,EventArgs e) {
			AdEntry fave=Favorites[ad_index];
			string url = StringTable.GetString304()+
				adtitle_by_type[(int)fave.Category];
			// Any failure to start the target is discarded, so a click never raises out of the UI
			// event.
			try {
				Process.Start(url);
			} catch(Exception) {}
		}

		/// <summary>
		/// The components container owns the tooltip, timer and image list; the label and picture
		/// are released by the base class as child controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components!=null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the icon at the left and the stretching label beside it, and loads ten images
		/// whose slots 0 to 9 match the category values. The timer's interval is set here but the
		/// timer is not enabled; rotation begins only when SetBarVisible(true) runs. The label text
		/// and tooltips set here are placeholders that PickRandomAd replaces.
		/// </summary>
		private void InitializeComponent() {
			this.components=new System.ComponentModel.Container();
			var resources=new System.ComponentModel.ComponentResourceManager(typeof(AdBarControl));
			this.tipLabel=new Label();
			this.pictureBox=new PictureBox();
			this.tipToolTip=new ToolTip(this.components);
			this.adTimer=new System.Windows.Forms.Timer(this.components);
			this.imageList=new ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// tipLabel
			this.tipLabel.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			this.tipLabel.AutoEllipsis=true;
			this.tipLabel.BackColor=SystemColors.Info;
			this.tipLabel.BorderStyle=BorderStyle.FixedSingle;
			this.tipLabel.Cursor=Cursors.Hand;
			this.tipLabel.ForeColor=SystemColors.HotTrack;
			this.tipLabel.Location=new Point(37,2);
			this.tipLabel.Name=StringTable.GetString305();
			this.tipLabel.Padding=new Padding(3,0,0,0);
			this.tipLabel.Size=new Size(480,33);
			this.tipLabel.TabIndex=3;
			this.tipLabel.Text=StringTable.GetString210();
			this.tipLabel.TextAlign=ContentAlignment.MiddleLeft;
			this.tipToolTip.SetToolTip(this.tipLabel,StringTable.GetString306());
			this.tipLabel.Click+=new EventHandler(this.Navigate);
			// pictureBox
			this.pictureBox.Cursor=Cursors.Hand;
			this.pictureBox.Image=(Image)resources.GetObject(StringTable.GetString307());
			this.pictureBox.InitialImage=null;
			this.pictureBox.Location=new Point(2,2);
			this.pictureBox.Margin=new Padding(0);
			this.pictureBox.Name=StringTable.GetString308();
			this.pictureBox.Size=new Size(33,32);
			this.pictureBox.SizeMode=PictureBoxSizeMode.Zoom;
			this.pictureBox.TabIndex=2;
			this.pictureBox.TabStop=false;
			this.tipToolTip.SetToolTip(this.pictureBox,StringTable.GetString306());
			this.pictureBox.Click+=new EventHandler(this.Navigate);
			// adTimer
			this.adTimer.Interval=600000;
			this.adTimer.Tick+=new EventHandler(this.adTimer_Tick);
			// imageList
			this.imageList.ImageStream=(ImageListStreamer)resources.GetObject(StringTable.GetString309());
			this.imageList.TransparentColor=Color.FromArgb(254,255,255);
			this.imageList.Images.SetKeyName(0,StringTable.GetString310());
			this.imageList.Images.SetKeyName(1,StringTable.GetString311());
			this.imageList.Images.SetKeyName(2,StringTable.GetString312());
			this.imageList.Images.SetKeyName(3,StringTable.GetString313());
			this.imageList.Images.SetKeyName(4,StringTable.GetString314());
			this.imageList.Images.SetKeyName(5,StringTable.GetString315());
			this.imageList.Images.SetKeyName(6,StringTable.GetString316());
			this.imageList.Images.SetKeyName(7,StringTable.GetString317());
			this.imageList.Images.SetKeyName(8,StringTable.GetString318());
			this.imageList.Images.SetKeyName(9,StringTable.GetString319());
			// AdBarControl
			this.AutoScaleDimensions=new SizeF(6F,13F);
			this.AutoScaleMode=AutoScaleMode.Font;
			this.Controls.Add(this.tipLabel);
			this.Controls.Add(this.pictureBox);
			this.Name=StringTable.GetString320();
			this.Size=new Size(518,36);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
