/*
 * Undo entries chain through Next, each holding one Item.
 */
namespace CommonLib.Manager {
	interface IUndoBuffer {
		object Item { get; set; }
		IUndoBuffer Next { get; set; }
		IUndoBuffer GetRedoBuffer(bool redo);
	}
}
