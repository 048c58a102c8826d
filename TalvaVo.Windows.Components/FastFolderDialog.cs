/*
 * Wraps the Windows Forms designer folder browser in a component. FastFolderDialog forwards
 * Description, DirectoryPath, Location and both ShowDialog overloads to a private FolderNameEditor
 * subclass. That subclass owns a FolderNameEditor.FolderBrowser and sets it up with an empty
 * description and the desktop as the start folder. The start location is translated both ways
 * between FastFolderLocation and FolderBrowserFolder, so only desktop, my computer and network
 * neighborhood pass through. The chosen path is read from DirectoryPath after ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace TalvaVo.Windows.Components {

	/// <summary>
	/// A folder browser dialog control using the OS kit.
	/// </summary>
	[Obsolete]
	public sealed class FastFolderDialog : System.ComponentModel.Component{
		/// <summary>
		/// This is the only state; it is created in the constructor, so every member uses it
		/// without a null check.
		/// </summary>
		private OverFolderDialog overFolderDialogVar;

		public string Description {
			get {
				return this.overFolderDialogVar.Description;	}
			set {
				this.overFolderDialogVar.Description = value;}
		}

		public string DirectoryPath {
			get {
				return this.overFolderDialogVar.DirectoryPath;
			}
		}

		public FastFolderLocation Location {
			get {
				return this.overFolderDialogVar.StartLocation;
			}
			set {
				this.overFolderDialogVar.StartLocation = value;
			}
		}

		public FastFolderDialog() {
			this.overFolderDialogVar = new OverFolderDialog();
		}

		public DialogResult ShowDialog() {
			return this.overFolderDialogVar.ShowDialog(); 
		}

		public DialogResult ShowDialog(IWin32Window parentWindow) {
			return this.overFolderDialogVar.ShowDialog(parentWindow); 
		}

		private class OverFolderDialog : FolderNameEditor {
			private FolderBrowser folderBrowserVar;

			public string Description {
				get {
					return this.folderBrowserVar.Description ; }
				set {
					this.folderBrowserVar.Description = value;}
			}

			public string DirectoryPath {
				get {
					return this.folderBrowserVar.DirectoryPath;
				}
			}

			public FastFolderLocation StartLocation {
				get {
					return GetLocation();
				}
				set {
					SetLocation(value);
				}
			}

			/// <summary>
			/// The defaults are set before InitializeDialog hands the browser to the
			/// FolderNameEditor base; a Description or Location set later through the wrapper
			/// replaces them.
			/// </summary>
			public OverFolderDialog() {
				this.folderBrowserVar = new FolderBrowser();
				this.folderBrowserVar.Description = String.Empty;
				this.folderBrowserVar.StartLocation = FolderBrowserFolder.Desktop;
				this.InitializeDialog(this.folderBrowserVar);
			}

			public DialogResult ShowDialog() {
				return this.folderBrowserVar.ShowDialog();
			}

			public DialogResult ShowDialog(IWin32Window parentWindow) {
				return this.folderBrowserVar.ShowDialog(parentWindow);
			}

			/// <summary>
			/// Any FolderBrowserFolder other than MyComputer or NetworkNeighborhood reads back as
			/// Desktop.
			/// </summary>
			private FastFolderLocation GetLocation() {
				switch(this.folderBrowserVar.StartLocation) {
					case FolderBrowserFolder.MyComputer:
						return FastFolderLocation.MyComputer;
					case FolderBrowserFolder.NetworkNeighborhood:
						return FastFolderLocation.NetworkNeighborhood;
					default:
						return FastFolderLocation.Desktop;
				}
			}

			private void SetLocation(FastFolderLocation location) {
				switch(location) {
					case FastFolderLocation.MyComputer:
						this.folderBrowserVar.StartLocation = FolderBrowserFolder.MyComputer;
						break;
					case FastFolderLocation.NetworkNeighborhood:
						this.folderBrowserVar.StartLocation = FolderBrowserFolder.NetworkNeighborhood;
						break;
					case FastFolderLocation.Desktop:
						this.folderBrowserVar.StartLocation = FolderBrowserFolder.Desktop;
						break;
					// A value outside the three named members returns without touching the
					// browser, so the previous start folder stays in place.
					default:
						return;
				}
			}
		}
	}

}
