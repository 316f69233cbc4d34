/*
 * Keeps the scene items placed in one map cell and toggles their visibility against a view
 * rectangle. pushItem adds an item unless that item's ChunkData already lists this chunk among its
 * parents for the owning manager id. testItems and testBlindRect walk the item list and set
 * ISceneObject.visible, and showHideAll forces every item one way.
 */
using System.Collections.Generic;
using UnityEngine;

using com.galmetia.app.common;

namespace core.common.map.chunk {
	public class Chunk {
		public int posX;
		public int posY;
		/// <summary>
		/// Both start as NONE, so showHideAll changes nothing until testType is set to something
		/// else.
		/// </summary>
		public int lastTestType = ChunkTestType.NONE;
		public int testType = ChunkTestType.NONE;

		public int x;
		public int y;
		public int width;
		public int height;
		public int right;
		public int bottom;

		List<ChunkData> _items;

		int _chunkManagerId;

		public Chunk(int chunkManagerId) {
			_chunkManagerId = chunkManagerId;
			_items = new List<ChunkData>();
		}

		public void pushItem(ChunkData item) {
			// The parent check compares by reference against the item's slots for this manager;
			// pushItem does not write those slots itself.
			if (!item.isParent(this, _chunkManagerId))
				_items.Add(item);
		}

		public void removeItem(ChunkData chunkData) {
			_items.Remove(chunkData);
		}

		public void testItems(int parentX, int parentY, int visibleMarginX, int visibleMarginY, int visibleWidth, int visibleHeight) {
			// Example: parentX 100, visibleMarginX 20 and visibleWidth 300 give a view from 120 to
			// 420.
			int viewLeft = parentX + visibleMarginX;
			int viewTop = parentY + visibleMarginY;
			int viewRight = viewLeft + visibleWidth;
			int viewBottom = viewTop + visibleHeight;
			foreach (ChunkData item in _items) {
				testItem(item, viewLeft, viewTop, viewRight, viewBottom);
			}
		}

		/// <summary>
		/// A visible sprite is hidden only when wholly outside, and a hidden one is shown only when
		/// it overlaps, so touching an edge counts as outside: a sprite whose left is 420 against a
		/// view right of 420 is hidden.
		/// </summary>
		public static void testItem(ChunkData item, int left, int top, int right, int bottom) {
			Rect r = item.bounds;
			ISceneObject sprite = item.sceneObject;
			double spriteX = sprite.x + r.x;
			double spriteY = sprite.y + r.y;

			if (sprite.visible) {
				if (spriteX + r.width <= left || spriteX >= right || spriteY + r.height <= top || spriteY >= bottom)
					sprite.visible = false;
			} else {
				if (spriteX + r.width > left && spriteX < right && spriteY + r.height > top && spriteY < bottom)
					sprite.visible = true;
			}
		}

		public void testBlindRect(int parentX, int parentY, Rect blindRect, double scale) {
			int viewLeft = (int) (Mathf.Abs(parentX) + blindRect.x / scale);
			int viewTop = (int) (Mathf.Abs(parentY) + blindRect.y / scale);
			int viewRight = (int) (viewLeft + blindRect.width / scale);
			int viewBottom = (int) (viewTop + blindRect.height / scale);
			foreach (ChunkData item in _items) {
				Rect r = item.bounds;
				ISceneObject sprite = item.sceneObject;
				double spriteX = sprite.x + r.x;
				double spriteY = sprite.y + r.y;
				// Only sprites strictly inside the rectangle are hidden; this pass never makes a
				// sprite visible.
				if (sprite.visible && spriteX > viewLeft && (spriteX + sprite.width) < viewRight && spriteY > viewTop && (spriteY + sprite.height) < viewBottom)
					sprite.visible = false;
			}
		}

		/// <summary>
		/// testType ALL_VISIBLE shows every item and any other value hides them all. It acts only
		/// when testType differs from lastTestType, which this method does not update.
		/// </summary>
		public void showHideAll() {
			if (lastTestType != testType) {
				foreach (ChunkData item in _items) {
					item.sceneObject.visible = testType == ChunkTestType.ALL_VISIBLE;
                }
			}
		}
	}
}
