/*
 * Splits a map into a grid of fixed-size chunks and keeps each IChunkMember registered in the
 * chunks its bounds overlap, so visibility can be decided per chunk instead of per item. init
 * builds the grid; until it runs, performCheck logs and returns early. push places or moves an
 * item by diffing its old and new parent chunks under this manager's id, and remove detaches it.
 * performCheck marks each chunk as wholly hidden, wholly shown or needing a per-item test by
 * scanning outward from the centre chunk, then hands each chunk to the matching Chunk call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace core.common.map.chunk
{
    public class ChunkManager
    {
        /// <summary>
        /// An item smaller than a chunk in both dimensions, as validatePush enforces, overlaps at
        /// most a 2x2 block, so four parent slots suffice.
        /// </summary>
        public const int MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT = 4;

        /// <summary>
        /// Indexed [column][row]; each inner list holds one column's chunks, from row 0 upward in
        /// index.
        /// </summary>
        private List<List<Chunk>> _chunks;
        private int _chunkWidth, _chunkHeight;
        private int _numColumns, _numRows;
        /// <summary>
        /// Scratch list that updateItemsVisibility clears and refills, so repeated checks reuse one
        /// list.
        /// </summary>
        private List<Chunk> _chunksToCheck;
        private Rect _blindRect;
        private double _scale;
        /// <summary>
        /// Passed to every Chunk and used as the key for an item's parent list, so one ChunkData
        /// can hold separate parent sets for managers with different ids.
        /// </summary>
        private int _id;
        /// <summary>
        /// Shared buffer reused by every push: filled from the front and padded with nulls, which
        /// act as the end marker for listContains and the loops in push.
        /// </summary>
        private List<Chunk> _newParents;

        public ChunkManager(int id)
        {
            _id = id;

            _chunksToCheck = new List<Chunk>();
            _newParents = new List<Chunk>(MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT);

            // Pre-fills the slots because push writes by index, and the List indexer throws for an
            // index at or past Count.
            for (var i = 0; i < MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT; i++)
            {
                _newParents.Add(null);
            }

            _blindRect = new Rect(0, 0, 0, 0);
        }

        public void init(int mapWidth, int mapHeight, int chunkWidth, int chunkHeight)
        {
            _chunkWidth = chunkWidth;
            _chunkHeight = chunkHeight;

            // Ceiling division: mapWidth 1000 with chunkWidth 300 gives 3 + 1 = 4 columns, the
            // last one extending past the map edge.
            _numColumns = mapWidth / chunkWidth + (mapWidth % _chunkWidth == 0 ? 0 : 1);
            _numRows = mapHeight / chunkHeight + (mapHeight % _chunkHeight == 0 ? 0 : 1);

            _chunks = new List<List<Chunk>>();

            for (var i = 0; i < _numColumns; i++)
            {
                _chunks.Add(new List<Chunk>());
                for (var j = 0; j < _numRows; j++)
                {
                    createChunk(i, j);
                }
            }
        }

        /// <summary>
        /// Sets the grid position and the pixel rectangle; right and bottom are cached so the
        /// visibility checks compare edges directly. It appends to _chunks[posX], so rows must be
        /// created in order within each column.
        /// </summary>
        private void createChunk(int posX, int posY)
        {
            Chunk container = new Chunk(_id);

            container.posX = posX;
            container.posY = posY;

            container.x = posX * _chunkWidth;
            container.y = posY * _chunkHeight;

            container.width = _chunkWidth;
            container.height = _chunkHeight;

            container.right = container.x + container.width;
            container.bottom = container.y + container.height;

            _chunks[posX].Add(container);
        }

        /// <summary>
        /// Tests one item against the view without the chunk pass. The view origin is the negated
        /// parent offset: parentX -500 with visibleWidth 800 gives the span 500 to 1300.
        /// </summary>
        public void checkItem(IChunkMember item, int parentX, int parentY, int visibleWidth, int visibleHeight)
        {
            var displayX = -parentX;
            var displayY = -parentY;
            var rightBorderX = displayX + visibleWidth;
            var bottomBorderY = displayY + visibleHeight;

            Chunk.testItem(item.getChunkData(), displayX, displayY, rightBorderX, bottomBorderY);
        }

        public void performCheck(int parentX, int parentY, int visibleWidth, int visibleHeight)
        {
            // Runs before the initialization check, so lastTestType records the previous result
            // even on a call that then returns early.
            resetTestState();

            if (_chunks == null || _numColumns == 0 || _numRows == 0)
            {
                Debug.Log("INVALID CHUNK INITIALIZATION!!!!");
                return;
            }

            // Starts from the centre chunk so each axis scan covers about half the grid in each
            // direction.
            var startColumn = _numColumns / 2;
            var startRow = _numRows / 2;

            var startContainer = _chunks[startColumn][startRow];

            var displayX = -parentX;
            var displayY = -parentY;
            var rightBorderX = displayX + visibleWidth;
            var bottomBorderY = displayY + visibleHeight;

            // Horizontal pass: if the centre column lies wholly right of the view, it and every
            // column to its right are hidden and only the left side is scanned; wholly left is the
            // mirror case; otherwise both sides are scanned and the centre column stays TEST.
            if (startContainer.x > rightBorderX)
            {
                cutRightFromColumn(startColumn);
                checkLeftFromColumn(startColumn, displayX, rightBorderX);
            }
            else if (startContainer.x + startContainer.width < displayX)
            {
                cutLeftFromColumn(startColumn);
                checkRightFromColumn(startColumn, displayX, rightBorderX);
            }
            else
            {
                checkLeftFromColumn(startColumn, displayX, rightBorderX);
                checkRightFromColumn(startColumn, displayX, rightBorderX);
            }

            // The vertical pass works on the same chunks and can only turn them ALL_INVISIBLE, so
            // a chunk hidden by either pass stays hidden.
            if (startContainer.y > bottomBorderY)
            {
                cutDownFromRow(startRow);
                checkUpFromRow(startRow, displayY, bottomBorderY);
            }
            else if (startContainer.y + startContainer.height < displayY)
            {
                cutUpFromRow(startRow);
                checkDownFromRow(startRow, displayY, bottomBorderY);
            }
            else
            {
                checkUpFromRow(startRow, displayY, bottomBorderY);
                checkDownFromRow(startRow, displayY, bottomBorderY);
            }

            // Runs after both passes so only chunks neither pass hid can be promoted to
            // ALL_VISIBLE.
            checkInnerChunks(displayX, rightBorderX, displayY, bottomBorderY);
            updateItemsVisibility(displayX, displayY, visibleWidth, visibleHeight);
        }

        /// <summary>
        /// Saves each chunk's current state in lastTestType before resetting it to TEST, so each
        /// check starts fresh while the previous state stays available.
        /// </summary>
        private void resetTestState()
        {
            if (_chunks == null)
            {
                return;
            }

            foreach (var column in _chunks)
            {
                foreach (var container in column)
                {
                    container.lastTestType = container.testType;
                    container.testType = ChunkTestType.TEST;
                }
            }
        }

        private void checkInnerChunks(int displayX, int rightBorderX, int displayY, int bottomBorderY)
        {
            foreach (var column in _chunks)
            {
                foreach (var container in column)
                {
                    // Comparisons are strict, so a chunk whose edge lies exactly on a view border
                    // stays TEST and gets per-item checks.
                    if (container.testType == ChunkTestType.TEST && container.x > displayX && container.right < rightBorderX &&
                        container.y > displayY && container.bottom < bottomBorderY)
                    {
                        container.testType = ChunkTestType.ALL_VISIBLE;
                    }
                }
            }
        }

        /// <summary>
        /// Receives the display origin (the negated parent offset), not the raw parent offset.
        /// Chunks still TEST have their items tested one by one; ALL_VISIBLE and ALL_INVISIBLE
        /// chunks are settled with one showHideAll call each.
        /// </summary>
        private void updateItemsVisibility(int parentX, int parentY, int visibleWidth, int visibleHeight)
        {
            _chunksToCheck.Clear();

            foreach (var column in _chunks)
            {
                foreach (var container in column)
                {
                    if (container.testType == ChunkTestType.TEST)
                    {
                        _chunksToCheck.Add(container);
                    }
                    else
                    {
                        container.showHideAll();
                    }
                }
            }

            foreach (var container in _chunksToCheck)
            {
                container.testItems(parentX, parentY, 0, 0, visibleWidth, visibleHeight);
            }

            if (_blindRect.width != 0)
            {
                foreach (var column in _chunks)
                {
                    foreach (var chunk in column)
                    {
                        if (chunk.testType == ChunkTestType.TEST || chunk.testType == ChunkTestType.ALL_VISIBLE)
                        {
                            chunk.testBlindRect(parentX, parentY, _blindRect, _scale);
                        }
                    }
                }
            }
        }

        private void cutColumn(int index)
        {
            foreach (var container in _chunks[index])
            {
                container.testType = ChunkTestType.ALL_INVISIBLE;
            }
        }

        /// <summary>
        /// Hides one row by taking that row index from every column.
        /// </summary>
        private void cutRow(int index)
        {
            foreach (var column in _chunks)
            {
                column[index].testType = ChunkTestType.ALL_INVISIBLE;
            }
        }

        private void cutDownFromRow(int index)
        {
            for (int i = index; i < _chunks[0].Count; i++)
            {
                cutRow(i);
            }
        }

        private void cutUpFromRow(int index)
        {
            for (int i = index; i >= 0; i--)
            {
                cutRow(i);
            }
        }

        private void cutRightFromColumn(int index)
        {
            for (int i = index; i < _chunks.Count; i++)
            {
                cutColumn(i);
            }
        }

        private void cutLeftFromColumn(int index)
        {
            for (int i = index; i >= 0; i--)
            {
                cutColumn(i);
            }
        }

        /// <summary>
        /// Scans the columns right of index. The first column starting past the right border ends
        /// the scan, and it and all further columns are hidden; a column lying wholly left of the
        /// view is hidden alone and the scan goes on.
        /// </summary>
        private void checkRightFromColumn(int index, int displayX, int rightBorderX)
        {
            if (index == _chunks.Count - 1)
            {
                return;
            }

            Chunk container;

            for (int i = index + 1; i < _chunks.Count; i++)
            {
                // Row 0 stands in for the whole column, since every chunk in a column shares x and
                // right.
                container = _chunks[i][0];
                if (container.x > rightBorderX) //далее видимой части карты
                {
                    cutRightFromColumn(i);
                    return;
                }
                else if (container.right < displayX) //ближе видимой части карты
                {
                    cutColumn(i);
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of checkRightFromColumn; column 0 supplies each row's y and bottom.
        /// </summary>
        private void checkDownFromRow(int index, int displayY, int bottomBorderY)
        {
            if (index == _chunks[0].Count - 1)
            {
                return;
            }
            Chunk container;
            for (int i = index + 1; i < _chunks[0].Count; i++)
            {
                container = _chunks[0][i];
                if (container.y > bottomBorderY) //далее видимой части карты
                {
                    cutDownFromRow(i);
                    return;
                }
                else if (container.bottom < displayY) //ближе видимой части карты
                {
                    cutRow(i);
                }
            }
        }

        /// <summary>
        /// Mirror of checkRightFromColumn: moving left, the first column wholly left of the view
        /// ends the scan, and it and all columns further left are hidden.
        /// </summary>
        private void checkLeftFromColumn(int index, int displayX, int rightBorderX)
        {
            if (index == 0)
            {
                return;
            }
            Chunk container;
            for (int i = index - 1; i >= 0; i--)
            {
                container = _chunks[i][0];
                if (container.right < displayX) //далее видимой части карты
                {
                    cutLeftFromColumn(i);
                    return;
                }
                else if (container.x > rightBorderX) //ближе видимой части карты
                {
                    cutColumn(i);
                }
            }
        }

        private void checkUpFromRow(int index, int displayY, int bottomBorderY)
        {
            if (index == 0)
            {
                return;
            }
            Chunk container;
            for (int i = index - 1; i >= 0; i--)
            {
                container = _chunks[0][i];
                if (container.bottom < displayY) //далее видимой части карты
                {
                    cutUpFromRow(i);
                    return;
                }
                else if (container.y > bottomBorderY) //ближе видимой части карты
                {
                    cutRow(i);
                }
            }
        }

        /// <summary>
        /// Places an item in the chunk holding its position plus any neighbours its bounds reach,
        /// then updates membership by difference: chunks only in the old set lose the item, chunks
        /// only in the new set gain it, and shared chunks are left alone. Calling push again after
        /// an item moves is how it is relocated.
        /// </summary>
        public void push(IChunkMember item)
        {
            var chunkData = item.getChunkData();
            var bounds = chunkData != null ? chunkData.bounds : default(Rect);

            if (!validatePush(chunkData, bounds, item))
            {
                return;
            }

            var sceneObject = chunkData.sceneObject;
            // The home chunk comes from the object's position, not its bounds: x 650 with
            // chunkWidth 300 gives column 2.
            var chunkXIndex = (int) sceneObject.x / _chunkWidth;
            var chunkYIndex = (int) sceneObject.y / _chunkHeight;

            if (!isValidChunk(chunkXIndex, chunkYIndex))
            {
                Debug.LogWarning("WARNING: Item is out of chunk space: " + item);
                return;
            }

            var bottomChunk = _chunks[chunkXIndex][chunkYIndex];
            var index = 0;

            _newParents[index++] = _chunks[chunkXIndex][chunkYIndex];

            // Bounds are offset from the object position, so boundsLeft, boundsTop is the bounds'
            // top-left corner in map coordinates.
            var boundsLeft = (int) (sceneObject.x + bounds.x);
            var boundsTop = (int) (sceneObject.y + bounds.y);

            bool isFirstColumn = chunkXIndex == 0;
            bool isLastColumn = chunkXIndex == _numColumns - 1;
            bool isFirstRow = chunkYIndex == 0;
            bool isLastRow = chunkYIndex == _numRows - 1;

            // Worked case with 100x100 chunks: an object at (250, 130) sits in chunk (2, 1).
            // Bounds (-60, -40, 50, 30) give boundsLeft 190 and boundsTop 90, so left neighbour
            // (1, 1) and diagonal (1, 0) are added here. Nothing is added on the right because 240
            // is not past 300, and (2, 0) is added below, for four parents.
            if (!isFirstColumn && bottomChunk.x > boundsLeft)
            {
                _newParents[index++] = _chunks[chunkXIndex - 1][chunkYIndex];

                if (!isFirstRow && bottomChunk.y > boundsTop)
                {
                    _newParents[index++] = _chunks[chunkXIndex - 1][chunkYIndex - 1];
                }
                else if (!isLastRow && boundsTop + bounds.height > bottomChunk.y + _chunkHeight)
                {
                    _newParents[index++] = _chunks[chunkXIndex - 1][chunkYIndex + 1];
                }
            }
            if (!isLastColumn && boundsLeft + bounds.width > bottomChunk.x + _chunkWidth)
            {
                _newParents[index++] = _chunks[chunkXIndex + 1][chunkYIndex];

                if (!isFirstRow && bottomChunk.y > boundsTop)
                {
                    _newParents[index++] = _chunks[chunkXIndex + 1][chunkYIndex - 1];
                }
                else if (!isLastRow && boundsTop + bounds.height > bottomChunk.y + _chunkHeight)
                {
                    _newParents[index++] = _chunks[chunkXIndex + 1][chunkYIndex + 1];
                }
            }

            // Same-column vertical neighbour; the diagonal on the overflowing side was already
            // taken above, so this completes the 2x2 block.
            if (index < MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT)
            {
                if (!isFirstRow && bottomChunk.y > boundsTop)
                {
                    _newParents[index++] = _chunks[chunkXIndex][chunkYIndex - 1];
                }
                else if (!isLastRow && boundsTop + bounds.height > bottomChunk.y + _chunkHeight)
                {
                    _newParents[index++] = _chunks[chunkXIndex][chunkYIndex + 1];
                }
            }
            else
            {
                Debug.LogWarning("Chunk object occupies too many chunks! Increase chunk size!");
            }

            // Clears slots left over from the previous push so a null marks the end of this item's
            // parent list.
            for (var i = index; i < MAX_PARENT_CHUNKS_OCCUPIED_BY_OBJECT; i++)
            {
                _newParents[i] = null;
            }
            
            // Read with the same null-as-end convention: the loop stops at the first null.
            var oldParents = chunkData.getParentChunks(_id);
            
            foreach (var oldParent in oldParents)
            {
                if (oldParent == null)
                {
                    break;
                }
                
                if (!listContains(_newParents, oldParent))
                {
                    oldParent.removeItem(chunkData);
                }
            }
            
            foreach (var newParent in _newParents)
            {
                if (newParent == null)
                {
                    break;
                }
                
                if (!listContains(oldParents, newParent))
                {
                    newParent.pushItem(chunkData);
                }
            }
            
            // Stored after the add and remove calls, so the next push diffs against this set.
            chunkData.assignNewParents(_id, _newParents);
        }

        /// <summary>
        /// Rejects items without chunk data and items whose bounds are at least a chunk wide or
        /// tall. Equal size is rejected too, which keeps every accepted item within a 2x2 block.
        /// </summary>
        private bool validatePush(ChunkData chunkData, Rect bounds, IChunkMember item)
        {
            if (chunkData == null)
            {
                Debug.Log($"!!! CHUNK MANAGER: Skipping {item} without chunkData !!!");
                return false;
            }
            if (bounds.height >= _chunkHeight || bounds.width >= _chunkWidth)
            {
                Debug.Log($"!!! CHUNK MANAGER: Skipping {chunkData.sceneObject} is bigger than chunk size !!!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Treats the first null as the end of the list, matching the padding push writes.
        /// </summary>
        private bool listContains(List<Chunk> list, Chunk target)
        {
            foreach (var c in list)
            {
                if (c == null)
                {
                    return false;
                }

                if (c == target)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks against the grid size set by init; it returns false for every input before init,
        /// when both counts are 0.
        /// </summary>
        private bool isValidChunk(int chunkX, int chunkY)
        {
            return chunkX >= 0 && chunkY >= 0 && chunkX < _numColumns && chunkY < _numRows;
        }

        /// <summary>
        /// Drops the item from every chunk it belongs to under this manager's id; items without
        /// chunk data are ignored.
        /// </summary>
        public void remove(IChunkMember child)
        {
            var chunkData = child.getChunkData();
            if (chunkData != null)
            {
                chunkData.removeFromAllParents(_id);
            }
        }
    }
}
