/*
 * Holds the two control points of one interpolation curve and reads or writes them as a flag. Only
 * a curve that is not linear also carries both points after the flag. Clear, IsLinear and the
 * stream methods share one rule: a curve whose points both lie on the line y = x is stored as the
 * flag alone.
 */
using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
	// VMX共通.

	// Bezier補間要素生成.
	sealed class VmxBezierPoint : MarshalByRefObject, IVmxBezierPoint, ICloneable
	{
		// ICloneableインターフェース.
		object ICloneable.Clone() {
			return new VmxBezierPoint( this );
		}

		public VmxBezierPoint Clone() {
			return new VmxBezierPoint( this );
		}

		// プロパティ.

		public Vector2 P1 { get; set; }
		public Vector2 P2 { get; set; }


		// コンストラクタ.

		public VmxBezierPoint()
		{
			// A new instance starts with both points at zero, which IsLinear counts as linear, so
			// Clear leaves them at zero.
			Clear();
		}

		public VmxBezierPoint( IVmxBezierPoint bp )
		{
			P1 = bp.P1;
			P2 = bp.P2;
		}

		// 初期化.
		public void Clear()
		{
			// 1次Bezierなら初期化しない.
			if ( IsLinear() ) return;

			// デフォルトの値は16/100と84/100.
			P1 = new Vector2( 15.748031f / 100.0f, 15.748031f / 100.0f );
			// The defaults are symmetric, since P1 + P2 = (1, 1).
			P2 = new Vector2( 84.251969f / 100.0f, 84.251969f / 100.0f );
		}

		// 1次Bezierを示しているか.
		public bool IsLinear()
		{
			// True when each control point has equal X and Y, for example P1 = (0.2, 0.2) and P2 =
			// (0.7, 0.7).
			return ( P1.X == P1.Y && P2.X == P2.Y );
		}

		// 補間種別の値によってBezierの要素値設定が必要か判定する.
		public static bool BPEnable( VmxIplType type )
		{
			// Linear and Step need no control points; every other interpolation type does.
			if ( type == VmxIplType.Linear || type == VmxIplType.Step ) {
				return false;
			}
			return true;
		}

		// ストリーム関係.

		public void ReadStream( Stream s )
		{
			// The flag comes first. When it is false no vectors follow, and Clear keeps the
			// present points if they are linear or else sets the defaults.
			bool need_b = PmxStreamHelper.ReadElement_Bool( s );

			// 要素値がある場合.
			if ( need_b ) {
				P1 = PmxStreamHelper.ReadElement_Vector2( s );
				P2 = PmxStreamHelper.ReadElement_Vector2( s );
			} else {
				// Linearは値をセットしない.
				Clear();
			}
		}

		public void WriteStream( Stream s )
		{
			// 1次Bezier(直線)なら出力は要素1項目のみ0.
			if ( IsLinear() ) {
				// The linear points themselves are not written, so reading back yields whatever
				// Clear leaves in the reader.
				PmxStreamHelper.WriteElement_Bool( s, false );
			} else {
				PmxStreamHelper.WriteElement_Bool( s, true );
				PmxStreamHelper.WriteElement_Vector2( s, P1 );
				PmxStreamHelper.WriteElement_Vector2( s, P2 );
			}
		}
	}

}
