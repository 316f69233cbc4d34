/*
 * Fans each push and remove call out to every registered ChunkManager in the order they were
 * added, so one member is tracked by all registered managers.
 */
using System.Collections.Generic;
using core.common.map.chunk;

namespace core.common.map.chunk {
	public class ChunkAggregator {
		private List<ChunkManager> _chunkManagers;

		public ChunkAggregator() {
			_chunkManagers = new List<ChunkManager>();
		}

		public void destroy() {
			foreach (ChunkManager item in _chunkManagers) { }
		}

		public void addChunkManager(ChunkManager chunkManager) {
			_chunkManagers.Add(chunkManager);
		}

		public void push(IChunkMember chunkMember) {
			foreach (ChunkManager item in _chunkManagers) {
				item.push(chunkMember);
			}
		}

		public void remove(IChunkMember chunkMember) {
			foreach (ChunkManager item in _chunkManagers) {
				item.remove(chunkMember);
			}
		}
	}
}
