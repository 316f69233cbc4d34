/*
 * Builds MapData, which holds noise heights plus one colour per cell picked from height
 * thresholds. RequestMapData either goes through the NoiseMapGenerator request path and colours
 * the map in its callback, or starts a new thread that calls GenerateMapData and queues the
 * result. Update pumps the noise generator and delivers the queued results. Update must be called
 * regularly, or queued callbacks never fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using worldGenerator;
using worldGenerator.terrain.mapGenerator;

public class MapGenerator
{
    /// <summary>
    /// Pairs a callback with the result it should receive, so delivery can wait until Update.
    /// </summary>
    private struct MapThreadInfo<T>
    {
        public readonly Action<T> callback;
        public readonly T parameter;

        public MapThreadInfo(Action<T> callback, T parameter)
        {
            this.callback = callback;
            this.parameter = parameter;
        }
    }

    /// <summary>
    /// Shared between worker threads and Update, so every access takes a lock on it.
    /// </summary>
    readonly Queue<MapThreadInfo<MapData>> mapDataThreadInfoQueue = new
        Queue<MapThreadInfo<MapData>>();
    
    private NoiseMapGenerator _noiseGenerator;
    

    public MapGenerator()
    {
        _noiseGenerator = new NoiseMapGenerator();
    }

    public void RequestMapData(Action<MapData> callback, WorldSettings settings)
    {
        if (settings.MultiThreadedMapGeneration)
        {
            // The noise generator calls this with the finished noise map, and the colouring
            // happens inside that callback.
            _noiseGenerator.requestNoiseMap(( float[,] noiseMap)=>
            {
                callback(getMapDataFromNoiseMap(noiseMap, settings));
            }, settings);
        }
        else
        {
            // The generation runs off the calling thread. Its result reaches the callback only on
            // a later Update.
            ThreadStart threadStart = delegate
            {
                mapDataThread(callback, settings);
            };

            new Thread(threadStart).Start();
        }
    }

    // ReSharper disable Unity.PerformanceAnalysis
    void mapDataThread (Action<MapData> callback, WorldSettings settings)
    {
        MapData mapData = GenerateMapData (settings);
        // The worker thread enqueues while Update dequeues, so both are done under the lock.
        lock (mapDataThreadInfoQueue) {
            mapDataThreadInfoQueue.Enqueue(new MapThreadInfo<MapData> (callback, mapData));
        }
    }

    /// <summary>
    /// Callbacks run while the queue lock is held, so a worker that finishes meanwhile blocks until
    /// they return.
    /// </summary>
    public void Update()
    {
        _noiseGenerator.update();
        
        lock (mapDataThreadInfoQueue) {
            if (mapDataThreadInfoQueue.Count > 0) {
                for (int i = 0; i < mapDataThreadInfoQueue.Count; i++) {
                    MapThreadInfo<MapData> threadInfo = mapDataThreadInfoQueue.Dequeue ();
                    threadInfo.callback(threadInfo.parameter);
                }
            }
        }
    }

    /// <summary>
    /// Each cell takes the colour of the first region whose height is at or above the cell's
    /// height, so regions must be sorted by ascending height. With thresholds 0.3, 0.6 and 1.0, a
    /// height of 0.45 picks the second region. A cell above every threshold keeps the default
    /// all-zero colour.
    /// </summary>
    private MapData getMapDataFromNoiseMap(float[,] noiseMap, WorldSettings settings)
    {
        int width = noiseMap.GetLength(0);
        int height = noiseMap.GetLength(1);
        
        // Row-major layout: cell (x, y) is stored at y * width + x.
        Color[] colourMap = new Color[width * height];
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                float currentHeight = noiseMap[x, y];
                for (int i = 0; i < settings.Regions.Length; i++) {
                    if (currentHeight <= settings.Regions [i].height) {
                        colourMap [y * width + x] = settings.Regions [i].color;
                        break;
                    }
                }
            }
        }

        // The size comes from the settings, not from the noise array's dimensions.
        return new MapData(noiseMap, colourMap, settings.MapWidth, settings.MapHeight);
    }
    
    public MapData GenerateMapData(WorldSettings settings) {
        float[,] noiseMap = Noise.generateNoiseMap (settings);
        return getMapDataFromNoiseMap(noiseMap, settings);
    }
}
