/*
 * Keeps the keys of one track in a linked list ordered by ascending frame, with at most one key
 * per frame. The description decides which key type Add creates. Lookups start from the first
 * node, the last node or a cursor, m_curNode, which most searches and edits move to the node they
 * touched, so repeated access near one frame walks few nodes. GetNode finds an exact frame and
 * FindPrevNode finds the key at or before a frame. The add, move, remove and swap methods keep the
 * order by inserting next to the node FindPrevNode returns.
 */
using System;
using System.Collections.Generic;
using SlimDX;

namespace PmxLib
{
	// VMXのキー集合.

	class VmxKeyCollection : MarshalByRefObject, IVmxKeyCollection, ICloneable
	{
		// ICloneable インターフェース.
		object ICloneable.Clone() {
			return new VmxKeyCollection( this );
		}

		public VmxKeyCollection Clone() {
			return new VmxKeyCollection( this );
		}


		/// <summary>
		/// Cursor left on the last node found or changed; getNearNode uses it as a third starting
		/// point.
		/// </summary>
		protected LinkedListNode<IVmxKey> m_curNode;

		// プロパティ.

		// 記述子.
		public int ID { get; set; }
		public IVmxKeyDescription Desc { get; protected set; }

		// システムキー用記述子.
		public IVmxSystemKeyDescription SDesc { get; protected set; }
		public VmxSystemKeyType KeyType { get; protected set; }

		// フレーム番号でソートされたキーリスト.
		public LinkedList<IVmxKey> KeyList { get; private set; }
		

		// コンストラクタ.
		public VmxKeyCollection( IVmxKeyDescription desc )
		{
			Desc = desc;

			KeyList = new LinkedList<IVmxKey>();

			// KeyType comes from the description when it is a system description and is Null
			// otherwise.
			setAsSystem();
		}

		protected void setAsSystem()
		{
			SDesc = Desc as IVmxSystemKeyDescription;
			if ( SDesc != null ) {
				KeyType = SDesc.KeyType;
			} else {
				KeyType = VmxSystemKeyType.Null;
			}
		}

		public VmxKeyCollection( VmxKeyCollection c )
		{
			ID = c.ID;
			KeyList = new LinkedList<IVmxKey>();

			// Requires c.Desc to be non-null. The description and every key are cloned, so the
			// copy shares no key objects with c, and its cursor starts empty.
			Desc = (IVmxKeyDescription)c.Desc.Clone();
			setAsSystem();

			foreach ( IVmxKey key in c ) {
				KeyList.AddLast( (IVmxKey)key.Clone() );
			}
		}

		// キー個数.
		public int Count
		{
			get { return KeyList.Count; }
		}

		// 最後のフレーム.
		public int LastFrame
		{
			get {
				// An empty collection reports -1.
				if ( KeyList.Last == null ) return -1;
				return KeyList.Last.Value.Frame;
			}
		}

		// メソッド.

		public void Clear()
		{
			KeyList.Clear();
		}

		// 検索対象である可能性の高そうなノードを取得する.
		protected LinkedListNode<IVmxKey> getNearNode( int frame )
		{
			// Returns null for an empty list or a frame outside the range from the first to the
			// last key. Otherwise it picks whichever of First, Last or the cursor is nearest. For
			// example, keys at 0, 10, 20 and 100 with the cursor on 20 and frame 25 give distances
			// 25, 75 and 5, so the cursor is chosen.
			if ( KeyList.First == null ) return null;

			// 両端.
			int first_frame = KeyList.First.Value.Frame;
			int last_frame = KeyList.Last.Value.Frame;
			if ( frame < first_frame || last_frame < frame ) return null;

			// 両端と指定フレームの距離.
			int dis_first = Math.Abs( first_frame - frame );
			int dis_last = Math.Abs( last_frame - frame );
			int max_dis = Math.Max( dis_first, dis_last );

			// 中間フレーム.
			if ( m_curNode != null ) {
				// With a cursor, max_dis becomes the cursor distance. Without one it is the larger
				// end distance, so one of the two ends always wins.
				max_dis = Math.Abs( m_curNode.Value.Frame - frame );
			}

			// 判定.
			if ( dis_first < dis_last && dis_first < max_dis ) {
				return KeyList.First;
			} else if ( dis_last <= max_dis ) {
				return KeyList.Last;
			} else if ( m_curNode != null ) {
				return m_curNode;
			}

			return null;
		}

		public LinkedListNode<IVmxKey> GetNode( int frame )
		{
			// Walks from the near node toward the frame until an exact match or the end of the
			// list. A frame with no key gives null and leaves the cursor unchanged.
			LinkedListNode<IVmxKey> node = getNearNode( frame );
			if ( node == null ) return null;

			// 見つかった.
			if ( frame == node.Value.Frame ) {
				m_curNode = node;
				return node;
			}

			// 新しいフレームをサーチ.
			if ( node.Value.Frame < frame ) {
				while ( node.Next != null ) {
					node = node.Next;
					if ( frame == node.Value.Frame ) {
						m_curNode = node;
						return node;
					}
				}
			}

			// 古いフレームをサーチ.
			else {
				while ( node.Previous != null ) {
					node = node.Previous;
					if ( frame == node.Value.Frame ) {
						m_curNode = node;
						return node;
					}
				}
			}

			return null;
		}

		public IVmxKey Get( int frame )
		{
			LinkedListNode<IVmxKey> node = GetNode( frame );
			if ( node != null ) return node.Value;
			return null;
		}

		public LinkedListNode<IVmxKey> FindPrevNode( int frame )
		{
			// Returns the key with the largest frame not above the given one, clamped at both
			// ends. With keys 0, 10 and 20, frame 15 gives 10, frame -5 gives 0 and frame 30 gives
			// 20; an empty list gives null.
			if ( KeyList.First == null ) return null;

			// 両端.
			int first_frame = KeyList.First.Value.Frame;
			int last_frame = KeyList.Last.Value.Frame;
			if ( frame <= first_frame ) {
				m_curNode = KeyList.First;
				return KeyList.First;
			}
			if ( last_frame <= frame ) {
				m_curNode = KeyList.Last;
				return KeyList.Last;
			}

			LinkedListNode<IVmxKey> node = getNearNode( frame );
			if ( node == null ) return null;

			// 見つかった.
			if ( frame == node.Value.Frame ) {
				m_curNode = node;
				return node;
			}

			// 古いフレームをサーチ.
			if ( frame < node.Value.Frame ) {
				while ( node != null ) {
					if ( frame == node.Value.Frame ) {
						m_curNode = node;
						return node;
					}
					if ( node.Previous == null ) {
						m_curNode = KeyList.First;
						return KeyList.First;
					}
					// Stepping backwards, stops at the first node whose predecessor is at or
					// before the frame.
					if ( node.Previous.Value.Frame <= frame && frame < node.Value.Frame ) {
						m_curNode = node.Previous;
						return node.Previous;
					}
					node = node.Previous;
				}
			}

			// 新しいフレームをサーチ.
			else {
				while ( node != null ) {
					if ( frame == node.Value.Frame ) {
						m_curNode = node;
						return node;
					}
					if ( node.Next == null ) {
						m_curNode = node;
						return node;
					}
					// Stepping forwards, stops at the node whose successor lies past the frame.
					if ( node.Value.Frame < frame && frame < node.Next.Value.Frame ) {
						m_curNode = node;
						return node;
					}
					node = node.Next;
				}
			}

			return null;
		}

		public IVmxKey FindPrev( int frame )
		{
			LinkedListNode<IVmxKey> node = FindPrevNode( frame );
			if ( node != null ) {
				m_curNode = node;
				return node.Value;
			}
			return null;
		}

		public IVmxKey Next( IVmxKey key )
		{
			// The key must be stored at its own frame in this collection; otherwise, or at the end
			// of the list, the result is null.
			LinkedListNode<IVmxKey> node = GetNode( key.Frame );
			if ( node != null ) {
				m_curNode = node;
				return ( node.Next != null ) ? node.Next.Value : null;
			}
			return null;
		}

		public IVmxKey Prev( IVmxKey key )
		{
			LinkedListNode<IVmxKey> node = GetNode( key.Frame );
			if ( node != null ) {
				m_curNode = node;
				return ( node.Previous != null ) ? node.Previous.Value : null;
			}
			return null;
		}

		public bool ContainsFrame( int frame )
		{
			LinkedListNode<IVmxKey> node = GetNode( frame );
			return ( node != null );
		}

		public bool Contains( IVmxKey key )
		{
			// Only the frame is checked, so a different key object at the same frame also gives
			// true.
			LinkedListNode<IVmxKey> node = GetNode( key.Frame );
			return ( node != null );
		}

		/// <summary>
		/// The key must derive from VmxKey, since its Frame is set through a cast before any check.
		/// A duplicate frame throws. Otherwise the key goes next to the node FindPrevNode returns:
		/// with keys 0 and 20, frame 10 is inserted after 0. The new node becomes the cursor.
		/// </summary>
		public LinkedListNode<IVmxKey> AddKey( IVmxKey key, int frame )
		{
			( key as VmxKey ).Frame = frame;

			// 最初のキー.
			if ( KeyList.Count <= 0 ) {
				KeyList.AddFirst( key );
				m_curNode = KeyList.First;
				return m_curNode;
			}

			// 指定フレームにキーを登録する.

			// 既に指定フレームにキーが存在するならエラー.
			if ( ContainsFrame( frame ) ) {
				throw new Exception( "指定フレームには既にキーが登録されています." );
			}

			// 指定フレームの直前にあるキーの後に挿入する.
			LinkedListNode<IVmxKey> prev_node = FindPrevNode( frame );

			if ( prev_node == null ) throw new Exception( "追加に失敗しました." );

			// FindPrevNode returns the first node even when the frame is smaller than the first
			// key, so such a frame is inserted before it.
			if ( frame < prev_node.Value.Frame ) {
				m_curNode = KeyList.AddBefore( prev_node, key );
				return m_curNode;
			}
			m_curNode = KeyList.AddAfter( prev_node, key );
			return m_curNode;
		}

		public IVmxKey Add( int frame )
		{
			IVmxKey key = null;
			// A non-system description gives a plain VmxKey and Struct gives a key built from the
			// struct description. Any other type gets the key from VmxBuilder.SystemKey.
			if ( SDesc == null ) {
				// 一般のキーコレクション.
				key = new VmxKey();
			} else if ( SDesc.KeyType == VmxSystemKeyType.Struct ) {
				key = VmxBuilder.SystemStructKey( SDesc as IVmxStructDescription );
			} else {
				key = VmxBuilder.SystemKey( SDesc.KeyType );
			}

			// SystemKey returns null for types such as RigitBody or CC, which ends here with an
			// exception.
			if ( key == null ) throw new Exception( "追加に失敗しました." );

			return AddKey( key, frame ).Value;
		}

		public bool Add( IVmxKey key, int frame )
		{
			// True or an exception, since AddKey never returns null.
			return ( AddKey( key, frame ) != null );
		}

		public bool Remove( IVmxKey key )
		{
			LinkedListNode<IVmxKey> node = GetNode( key.Frame );
			// Removes only the very object stored at key.Frame; a different key at that frame
			// gives false.
			if ( node == null || node.Value != key ) return false;

			// 選択ノードの更新.
			if ( node.Previous != null ) {
				m_curNode = node.Previous;
			} else {
				m_curNode = KeyList.First;
			}

			KeyList.Remove( node );
			return true;
		}

		public bool RemoveAt( int frame )
		{
			// Removes whatever key sits at the frame, whichever object it is.
			LinkedListNode<IVmxKey> node = GetNode( frame );
			if ( node == null ) return false;

			// 選択ノードの更新.
			if ( node.Previous != null ) {
				m_curNode = node.Previous;
			} else {
				m_curNode = KeyList.First;
			}

			KeyList.Remove( node );
			return true;
		}

		// フレームを移動する.
		public bool Move( IVmxKey key, int frame )
		{
			// 指定キーが既存かチェック.
			LinkedListNode<IVmxKey> key_node = GetNode( key.Frame );
			// Requires the stored object, and fails without change if another key already has the
			// target frame.
			if ( key_node == null || key_node.Value != key ) return false;

			// 指定フレームに既に登録されているキーがある場合は移動失敗.
			if ( ContainsFrame( frame ) ) return false;

			// FindPrevNode runs before the key is unlinked, so it can return the key itself.
			LinkedListNode<IVmxKey> prev_node = FindPrevNode( frame );
			if ( prev_node == null ) return false;

			// If the key itself is the node at or before the target, no other key lies between the
			// old and new frames, so changing Frame keeps the order. Moving 10 to 15 among keys 0,
			// 10 and 20 is such a case. Moving 10 to 25 unlinks the key and relinks it after 20.
			if ( prev_node.Value == key ) {
				// 指定フレームの直前にあるキーは指定キーだった.
				// フレームを変更するだけで移動完了.
				MoveFast( key, frame );
			} else {
				// 挿入位置が変わるので、一度削除して再挿入する.
				KeyList.Remove( key_node );

				( key_node.Value as VmxKey ).Frame = frame;

				// The same node is inserted again, so key_node still refers to the moved key. A frame
				// below the first key goes before it.
				if ( frame < prev_node.Value.Frame ) {
					KeyList.AddBefore( prev_node, key_node );
				} else {
					KeyList.AddAfter( prev_node, key_node );
				}
			}

			m_curNode = key_node;
			return true;
		}

		// フレーム移動処理を省略する.
		public bool MoveFast( IVmxKey key, int frame )
		{
			( key as VmxKey ).Frame = frame;
			// Only the frame changes and the list is not reordered, so the caller must keep frames
			// sorted and unique.
			return true;
		}

		public bool Swap( IVmxKey key1, IVmxKey key2 )
		{
			// Both keys must be the stored objects. Their frames are exchanged first, and then the
			// nodes are relinked so the list stays sorted.
			LinkedListNode<IVmxKey> node1 = GetNode( key1.Frame );
			if ( node1 == null || node1.Value != key1 ) return false;

			LinkedListNode<IVmxKey> node2 = GetNode( key2.Frame );
			if ( node2 == null || node2.Value != key2 ) return false;

			// フレームを入れ替える.
			int frame_swap = node1.Value.Frame;
			( node1.Value as VmxKey ).Frame = node2.Value.Frame;
			( node2.Value as VmxKey ).Frame = frame_swap;

			// いったんkey1を削除します.
			var node1_prev = node1.Previous;
			// key1 goes right after key2. key2 then takes key1's old place: at the front when key1
			// was first, otherwise after key1's old predecessor, or after key1 when key2 was that
			// predecessor. Swapping B and D in A, B, C, D gives A, D, C, B.
			if ( node1_prev == null ) {
				// key1が先頭にあったなら、key1をkey2の直後に再挿入.
				KeyList.Remove( node1 );
				KeyList.AddAfter( node2, node1 );
				// key2は先頭に再挿入する.
				KeyList.Remove( node2 );
				KeyList.AddFirst( node2 );
			} else {
				// 通常は、key1をkey2の直後に再挿入.
				KeyList.Remove( node1 );
				KeyList.AddAfter( node2, node1 );

				// key2はnode1_prevの直後に再挿入する. node1_prevがkey2自身ならkey1の直後.
				KeyList.Remove( node2 );
				KeyList.AddAfter( ( node1_prev == node2 ) ? node1 : node1_prev, node2 );
			}

			m_curNode = node1;
			return true;
		}


		public IEnumerator<IVmxKey> GetEnumerator()
		{
			// Enumerates in list order, which is ascending frame.
			return KeyList.GetEnumerator();
		}
	}

}
