// Stands in for Xamarin.iOS UIKit's table views: UITableView asks its Source (or DataSource + Delegate) for rows and
// cells when it loads and keeps the cells it got, so the stand-in's screen can print and tap them.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Tables ask for every cell at load time instead of only the visible ones, and row heights are
	/// never asked for.
	/// </summary>
	public enum UITableViewCellStyle { Default, Value1, Value2, Subtitle }
	public enum UITableViewCellEditingStyle { None, Delete, Insert }
	public enum UITableViewScrollPosition { None, Top, Middle, Bottom, Auto = None }
	public enum UITableViewRowAnimation { Fade, Right, Left, Top, Bottom, None, Middle, Automatic = 100 }

	public class UITableViewDataSource : NSObject
	{
		public virtual nint NumberOfSections (UITableView tableView) => 1;
		public virtual nint RowsInSection (UITableView tableView, nint section) => 0;
		public virtual UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath) => null;
		public virtual void CommitEditingStyle (UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath) { }
	}

	public class UITableViewDelegate : NSObject
	{
		public virtual void RowSelected (UITableView tableView, NSIndexPath indexPath) { }
		public virtual nfloat GetHeightForRow (UITableView tableView, NSIndexPath indexPath) => 44;
	}

	public class UITableViewSource : NSObject
	{
		public virtual nint NumberOfSections (UITableView tableView) => 1;
		public virtual nint RowsInSection (UITableView tableview, nint section) => 0;
		public virtual UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath) => null;
		public virtual void CommitEditingStyle (UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath) { }
		public virtual void RowSelected (UITableView tableView, NSIndexPath indexPath) { }
		public virtual nfloat GetHeightForRow (UITableView tableView, NSIndexPath indexPath) => 44;
	}

	public class UITableViewCell : UIView
	{
		public UITableViewCell () { Screen.Connect (this); }
		public UITableViewCell (IntPtr handle) : base (handle) { Screen.Connect (this); }
		public UITableViewCell (UITableViewCellStyle style, string reuseIdentifier) { ReuseIdentifier = reuseIdentifier; Screen.Connect (this); }
		public string ReuseIdentifier { get; internal set; }
	}

	public class UITableView : UIScrollView
	{
		public UITableView () { }
		public UITableView (IntPtr handle) : base (handle) { }

		UITableViewSource source;
		UITableViewDataSource dataSource;
		UITableViewDelegate tableDelegate;
		public UITableViewSource Source { get => source; set { source = value; dirty = true; } }
		public UITableViewDataSource DataSource { get => dataSource; set { dataSource = value; dirty = true; } }
		public UITableViewDelegate Delegate { get => tableDelegate; set => tableDelegate = value; }

		// A new cell of the storyboard's prototype for that identifier (none is reused), or null when there is none.
		public UITableViewCell DequeueReusableCell (string identifier)
		{
			var t = UIStoryboard.CellClass (identifier);
			if (t == null) return null;
			var cell = (UITableViewCell) Screen.Create (t);
			cell.ReuseIdentifier = identifier;
			return cell;
		}

		bool dirty = true;
		readonly List<UITableViewCell []> cells = new List<UITableViewCell []> ();

		nint Sections () => source != null ? source.NumberOfSections (this) : dataSource?.NumberOfSections (this) ?? 0;
		nint Rows (nint section) => source != null ? source.RowsInSection (this, section) : dataSource.RowsInSection (this, section);

		public void ReloadData ()
		{
			dirty = false;
			cells.Clear ();
			var n = Sections ();
			for (nint s = 0; s < n; s++) {
				// At most 1000 rows per section are fetched and kept; later rows never get a
				// GetCell call.
				var rows = new UITableViewCell [Math.Min ((int) Rows (s), 1000)];
				for (int r = 0; r < rows.Length; r++) {
					var ip = NSIndexPath.FromRowSection (r, s);
					rows [r] = source != null ? source.GetCell (this, ip) : dataSource.GetCell (this, ip);
				}
				cells.Add (rows);
			}
		}
		internal void LoadIfNeeded () { if (dirty) ReloadData (); }

		public UITableViewCell CellAt (NSIndexPath indexPath)
		{
			LoadIfNeeded ();
			return indexPath.Section < cells.Count && indexPath.Row < cells [(int) indexPath.Section].Length ? cells [(int) indexPath.Section] [indexPath.Row] : null;
		}
		/// <summary>
		/// Does nothing; UIKit scrolls to the row.
		/// </summary>
		public void ScrollToRow (NSIndexPath atIndexPath, UITableViewScrollPosition atScrollPosition, bool animated) { }
		/// <summary>
		/// Reloads the whole table, ignoring the paths and animation; UIKit removes just those rows
		/// and checks the new counts.
		/// </summary>
		public void DeleteRows (NSIndexPath [] atIndexPaths, UITableViewRowAnimation withRowAnimation) => ReloadData ();

		internal void Select (NSIndexPath ip)
		{
			if (source != null) source.RowSelected (this, ip); else tableDelegate?.RowSelected (this, ip);
		}
		internal void Delete (NSIndexPath ip)
		{
			if (source != null) source.CommitEditingStyle (this, UITableViewCellEditingStyle.Delete, ip);
			else dataSource?.CommitEditingStyle (this, UITableViewCellEditingStyle.Delete, ip);
		}

		internal override string Describe ()
		{
			LoadIfNeeded ();
			return "table " + cells.Sum (s => s.Length) + " rows";
		}
		internal override void Lines (List<string> lines, string indent)
		{
			for (int s = 0; s < cells.Count; s++)
				for (int r = 0; r < cells [s].Length; r++) {
					var c = cells [s] [r];
					var parts = c == null ? new List<string> { "-" } : Screen.Outlets (c).Where (o => o.view != null).Select (o => o.name + ": " + Screen.Describe (o.view)).ToList ();
					lines.Add (indent + "[" + (cells.Count > 1 ? s + "-" : "") + r + "] " + string.Join ("; ", parts));
				}
		}
	}
}
