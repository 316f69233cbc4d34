/*
 * Pairs a scene object with its bounds and records, per chunk manager id, which chunks currently
 * hold it. Each id gets a list of MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT slots, created on first
 * access and filled with nulls. Chunk.pushItem checks these slots through isParent, and
 * removeFromAllParents empties them.
 */
using System.Collections.Generic;
using UnityEngine;

using com.galmetia.app.common;
using core.common.map.chunk;

namespace core.common.map.chunk {
	public class ChunkData {
		/// <summary>
		/// Item Sprite to be managed
		/// </summary>
		public ISceneObject sceneObject;

		/// <summary>
		/// Graphics bounds
		/// </summary>
		public Rect bounds;

		/// <summary>
		/// List of Chunks that the current [item] is inside
		/// </summary>
		Dictionary<int, List<Chunk>> _parentChunks = new Dictionary<int, List<Chunk>>();

		public ChunkData(ISceneObject sprite) {
			sceneObject = sprite;
		}

		public bool isParent(Chunk chunk, int chunkManagerId) {
			List<Chunk> chunks = getParentChunks(chunkManagerId);
			int n = chunks.Count;
			for (int i = 0; i < n; i++) {
				if (chunks[i] == chunk) return true;
			}

			return false;
		}

		public List<Chunk> getParentChunks(int chunkManagerId) {
			List<Chunk> result = (_parentChunks.ContainsKey(chunkManagerId)) ? _parentChunks[chunkManagerId] : null;

			if (result == null) {
				// Capacity alone leaves Count at zero; the null fill makes writes by index valid.
				result = new List<Chunk>(ChunkManager.MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT);
				for (int i = 0; i < ChunkManager.MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT; i++) {
					result.Add(null);
				}

				_parentChunks[chunkManagerId] = result;
			}

			return result;
		}

		public void assignNewParents(int id, List<Chunk> newParents) {
			List<Chunk> chunks = getParentChunks(id);
			for (int i = 0; i < ChunkManager.MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT; i++) {
				// newParents needs at least one entry per slot; its entries are copied in.
				chunks[i] = newParents[i];
			}
		}

		public void removeFromAllParents(int id) {
			List<Chunk> chunks = getParentChunks(id);
			for (int i = 0; i < ChunkManager.MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT; i++) {
				// Filled slots are expected first; a chunk after a null slot is neither told to
				// drop the item nor cleared.
				if (chunks[i] == null) break;

				chunks[i].removeItem(this);
				chunks[i] = null;
			}
		}

		public void updateBounds(Rect value) {
			bounds = value;
		}
	}
}
