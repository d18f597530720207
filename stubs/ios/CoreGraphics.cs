// Stands in for Xamarin.iOS CoreGraphics: the geometry value types (CGRect, CGPoint, CGAffineTransform) over nfloat.
using System;

namespace CoreGraphics
{
	public struct CGPoint
	{
		public nfloat X, Y;
		public CGPoint (nfloat x, nfloat y) { X = x; Y = y; }
		public CGPoint (double x, double y) { X = (nfloat) x; Y = (nfloat) y; }
	}

	/// <summary>
	/// Only the four numbers: unlike CoreGraphics' CGRect, this one has no origin or size members
	/// and no geometry methods such as Contains or Intersects.
	/// </summary>
	public struct CGRect
	{
		public nfloat X, Y, Width, Height;
		public CGRect (nfloat x, nfloat y, nfloat width, nfloat height) { X = x; Y = y; Width = width; Height = height; }
		public CGRect (double x, double y, double width, double height) : this ((nfloat) x, (nfloat) y, (nfloat) width, (nfloat) height) { }
	}

	public struct CGAffineTransform
	{
		public nfloat xx, yx, xy, yy, x0, y0;
		public CGAffineTransform (nfloat xx, nfloat yx, nfloat xy, nfloat yy, nfloat x0, nfloat y0) { this.xx = xx; this.yx = yx; this.xy = xy; this.yy = yy; this.x0 = x0; this.y0 = y0; }
		public static CGAffineTransform MakeIdentity () => new CGAffineTransform (1, 0, 0, 1, 0, 0);
		public static CGAffineTransform MakeRotation (nfloat angle) => new CGAffineTransform ((nfloat) Math.Cos (angle), (nfloat) Math.Sin (angle), (nfloat) (-Math.Sin (angle)), (nfloat) Math.Cos (angle), 0, 0);
	}
}
