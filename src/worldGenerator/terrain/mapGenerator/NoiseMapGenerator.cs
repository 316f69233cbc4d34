/*
 * Builds a noise height map on worker threads and hands it back on whichever thread calls update.
 * requestNoiseMap splits a (width + 1) by (height + 1) point grid into 2 by 2 slices and starts
 * one thread per slice. Each thread generates its slice and queues it under a lock. update drains
 * the queue and passes each slice to a NoiseMerger, which copies it into the full map and, after
 * the last slice, normalizes the map and calls the callback. update must therefore keep being
 * called until the callback fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;


namespace worldGenerator.terrain.mapGenerator
{
    public class NoiseMapGenerator
    {
        private const int SLICES_COUNT_X = 2;
        private const int SLICES_COUNT_Y = 2;

        private Queue<NoiseThreadInfo> _mapDataThreadInfoQueue = new Queue<NoiseThreadInfo>();

        public void requestNoiseMap(Action<float[,]> callback, WorldSettings settings)
        {
            int mapPointsX = settings.MapWidth + 1;
            int mapPointsY = settings.MapHeight + 1;
            NoiseMerger merger = new NoiseMerger(callback, (SLICES_COUNT_X * SLICES_COUNT_Y), mapPointsX, mapPointsY);
            // Noise.init runs before any thread starts, so its setup is done before any slice is
            // generated.
            Noise.init(settings);

            for (int x = 0; x < SLICES_COUNT_X; x++)
            {
                for (int y = 0; y < SLICES_COUNT_Y; y++)
                {
                    // Offsets and sizes are cut at fractional boundaries so the slices cover every
                    // point with no gap. With 101 points, slice 0 starts at 0 with size 50, and
                    // slice 1 starts at 50 with size 51.
                    int xOffset = (int)(mapPointsX / (float)SLICES_COUNT_X) * x;
                    int yOffset = (int)(mapPointsY / (float)SLICES_COUNT_Y) * y;

                    int sizeX = (int)(mapPointsX / (float)SLICES_COUNT_X * (x + 1) - xOffset);
                    int sizeY = (int)(mapPointsY / (float)SLICES_COUNT_Y * (y + 1) - yOffset);

                    Debug.Log("sX=" + sizeX);

                    // The offsets and sizes are declared inside the loop body, so each delegate
                    // captures its own values rather than the last iteration's.
                    ThreadStart threadStart = delegate { noiseDataThread(merger.mergeSlice, xOffset, yOffset, sizeX, sizeY, settings); };

                    new Thread(threadStart).Start();
                }
            }
        }

        private void noiseDataThread(Action<float[,], int, int> onSliceCreated, int xOffset, int yOffset, int sizeX, int sizeY, WorldSettings settings)
        {
            float[,] sliceData = Noise.generateNoiseSlice(xOffset, yOffset, sizeX, sizeY, settings);

            lock (_mapDataThreadInfoQueue)
            {
                _mapDataThreadInfoQueue.Enqueue(new NoiseThreadInfo(onSliceCreated, sliceData, xOffset, yOffset));
            }
        }

        public void update()
        {
            lock (_mapDataThreadInfoQueue)
            {
                if (_mapDataThreadInfoQueue.Count > 0)
                {
                    // Count drops with every Dequeue, so one call handles only part of a larger
                    // backlog, for example 2 of 4 queued slices; the rest wait for the next call.
                    // The callbacks run while the lock is held, so workers that finish meanwhile
                    // wait to enqueue.
                    for (int i = 0; i < _mapDataThreadInfoQueue.Count; i++)
                    {
                        NoiseThreadInfo threadInfo = _mapDataThreadInfoQueue.Dequeue();

                        threadInfo.onSliceReady();
                    }
                }
            }
        }

        /// <summary>
        /// Carries one finished slice and its target offsets from a worker thread to update.
        /// </summary>
        private struct NoiseThreadInfo
        {
            private Action<float[,], int, int> _callback;
            private float[,] _sliceData;
            private int _xOffset;
            private int _yOffset;

            public NoiseThreadInfo(Action<float[,], int, int> callback, float[,] sliceData, int xOffset, int yOffset)
            {
                _callback = callback;
                _sliceData = sliceData;
                _xOffset = xOffset;
                _yOffset = yOffset;
            }

            public void onSliceReady() => _callback(_sliceData, _xOffset, _yOffset);
        }

        private class NoiseMerger
        {
            private int _slicesPending;

            public float[,] noiseMap;
            private Action<float[,]> _callback;

            public NoiseMerger(Action<float[,]> onMergedCallback, int slicesCount, int width, int height)
            {
                noiseMap = new float[width, height];
                _slicesPending = slicesCount;
                _callback = onMergedCallback;
            }

            /// <summary>
            /// This is reached only through update, under the queue lock, so _slicesPending is
            /// never changed by two threads at once. Normalization and the callback run once, when
            /// the count reaches 0.
            /// </summary>
            public void mergeSlice(float[,] sliceData, int xOffset, int yOffset)
            {
                int width = sliceData.GetLength(0);
                int height = sliceData.GetLength(1);

                for (int x = 0; x < width; x++)
                {
                    int xGlobal = x + xOffset;

                    for (int y = 0; y < height; y++)
                    {
                        int yGlobal = y + yOffset;
                        noiseMap[xGlobal, yGlobal] = sliceData[x, y];
                    }
                }

                _slicesPending--;

                if (_slicesPending == 0)
                {
                    noiseMap = Noise.normalize(noiseMap);
                    _callback(noiseMap);
                }
            }
        }
    }
}
