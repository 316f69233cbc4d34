/*
 * Fills the bands beside each city street with randomly chosen building prefabs. On construction
 * it reads each prefab's BuildingView footprint from the factory into a list sorted by width.
 * init(seed) must run before placeHouses, because _random stays null until then. placeHouses
 * handles the city's first street first and the rest in a shuffled order. For each street it
 * splits the two side strips into runs of free cells, then repeatedly picks a random prefab, falls
 * back to a narrower one that fits, and builds from each run's start until nothing more fits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using worldGenerator.city.building;
using worldGenerator.city.street;

namespace worldGenerator.city
{
    public class HousePlacer
    {

        private BuildingsFactory _factory;
        private City _city;
        private System.Random _random; 
        /// <summary>
        /// Prefab infos ordered by footprint width (size.x); each id is the prefab's index in the
        /// factory, and getSmallerInfo depends on this order.
        /// </summary>
        private List<BuildingInfo> _infoBySize = new List<BuildingInfo>();
        public HousePlacer(BuildingsFactory factory)
        {
            _factory = factory;
            initInfos();
        }

        public void init(int seed)
        {
            _random = new System.Random(seed);
        }

        private void initInfos()
        {
            _infoBySize.Clear();
            for(int i = 0; i < _factory.Count(); i++)
            {
                // Prefabs without a BuildingView are skipped, so ids can have gaps but still match
                // factory indices.
                BuildingView view = _factory.buildingsPrefabs[i].GetComponent<BuildingView>();
                if (view != null)
                {
                    Rect bounds = view.bounds;
                    // Bounds are rounded to whole cells, e.g. 2.6 by 3.4 becomes 3 by 3.
                    Vector2Int size = new Vector2Int((int)Mathf.Round(bounds.width), (int)Mathf.Round(bounds.height));
                    _infoBySize.Add(new BuildingInfo(i, size));
                }
            }
            // List.Sort is unstable, so prefabs of equal width can end up in any relative order.
            _infoBySize.Sort(delegate (BuildingInfo i1, BuildingInfo i2) {
                return i1.size.x.CompareTo(i2.size.x);
            }
            );
        }
        /// <summary>
        /// Uses the same width ordering as the sort above, so BinarySearch in getSmallerInfo works
        /// on the sorted list.
        /// </summary>
        public class InfoComparator : IComparer<BuildingInfo>
        {
            public int Compare(BuildingInfo i1, BuildingInfo i2)
            {
                return i1.size.x.CompareTo(i2.size.x);
            }
        }


        public void placeHouses(City city)
        {
            _city = city;
            List<Street> streets = new List<Street>();
            streets.AddRange(city.streets);
            // The first street is placed before the shuffle, so its houses claim cells first;
            // streets[0] throws when the city has no streets.
            Street streetGenerateFirst = streets[0];
            streets.RemoveAt(0);
            placeOnStreet(streetGenerateFirst);

            int n = streets.Count;
            // Fisher–Yates shuffle of the remaining streets with the seeded random, so a given
            // seed and street list give the same order.
            while (n > 1)
            {
                n--;
                int k = _random.Next(n + 1);
                Street value = streets[k];
                streets[k] = streets[n];
                streets[n] = value;
            }

            foreach (Street street in streets)
            {
                placeOnStreet(street);
            }
        }

        private void placeOnStreet(Street street)
        {
            // The areas are added to the city before they are consumed; the same objects are later
            // narrowed by spliceAndGetBuildPos, while their drawn rectangle stays the original.
            List<RoadBuildArea> areas = initBuildAreas(street);
            Debug.Log("AreasCount=" + areas.Count);
            _city.buildAreas.AddRange(areas);
            // Keeps working on the first area until no prefab fits, then drops it; each placement
            // trims the area from its start, so every area eventually becomes too short.
            while (areas.Count > 0)
            {
                RoadBuildArea area = areas[0];
                BuildingInfo randomInfo = _infoBySize[_random.Next(0, _infoBySize.Count)];
                if (!(area.isFits(randomInfo)))
                {
                    // A random pick that is too wide is swapped for a random narrower prefab that
                    // fits; when none fits, the area is finished.
                    BuildingInfo suitableInfo = getSmallerInfo(randomInfo, area.getFreeWidth());
                    if (suitableInfo == null)
                    {
                        areas.RemoveAt(0);
                        continue;
                    }
                    randomInfo = suitableInfo;
                }

                // Each placement gets a view from the factory and sets its info, rotation and cell
                // position before the city receives it.
                BuildingView building = _factory.GetBuildingView(randomInfo.id);
                building.info = randomInfo;
                building.setFrontDirection(area.getHouseFrontDirection());
                // Returns the corner at the area's current start and trims the house width plus
                // the gap off the area.
                Vector2Int pos = area.spliceAndGetBuildPos(randomInfo);
                building.setCellPosition(pos);
                _city.addBuilding(building);
                
            }
        }

        /// <summary>
        /// Splits a street's band into two side strips of (width - roadWidth)/2 cells, one before
        /// the road and one after it. Each strip is tagged with the front direction its houses will
        /// face. E.g. width 10 and road 2 give strips 4 cells deep, with the second starting 6
        /// cells in.
        /// </summary>
        private List<RoadBuildArea> initBuildAreas(Street street)
        {
            List<RoadBuildArea> areas = new List<RoadBuildArea>();
            int x = street.x;
            int y = street.y;
            int areaWidth = (street.width - street.roadWidth) / 2;
            int length = street.length;
            if (street.direction == 0)
            {
                // Horizontal street: the lower-y strip gets front direction 5 and the higher-y
                // strip gets 4.
                fillBuildAreasInZone(x, y, length, areaWidth, 5, 0, areas);
                y += areaWidth + street.roadWidth;
                fillBuildAreasInZone(x, y, length, areaWidth, 4, 0, areas);
            } else
            {
                // Vertical street: the lower-x strip gets front direction 3 and the higher-x strip
                // gets 2.
                fillBuildAreasInZone(x, y, length, areaWidth, 3, 1, areas);
                x += areaWidth + street.roadWidth;
                fillBuildAreasInZone(x, y, length, areaWidth, 2, 1, areas);
            }
            return areas;
        }

        private void fillBuildAreasInZone(int x, int y, int length, int areaWidth, int houseDir, int direction, List<RoadBuildArea> areas)
        {
            int iterLimit = (direction == 0) ? (x + length) : (y + length);
            bool isAreaLine = false;
            int startAreaCell = -1;
            for (int cellIter = ((direction == 0) ? x : y); cellIter < iterLimit; cellIter++)
            {
                int buildCellX;
                int buildCellY;
                int width;
                int height;
                if (direction == 0)
                {
                    buildCellX = cellIter;
                    buildCellY = y;
                    width = 1;
                    height = areaWidth;
                } else
                {
                    buildCellX = x;
                    buildCellY = cellIter;
                    width = areaWidth;
                    height = 1;
                }
                bool isFree = _city.grid.isAreaFree(buildCellX, buildCellY, width, height);
                if (isFree && !isAreaLine)
                {
                    startAreaCell = cellIter;
                    isAreaLine = true;
                }
                // A blocked line closes the current run, whose length ends just before this line.
                if (isAreaLine && !isFree)
                {
                    int areaX = direction == 0 ? startAreaCell : x;
                    int areaY = direction == 0 ? y : startAreaCell;
                    areas.Add(new RoadBuildArea(areaX, areaY, cellIter - startAreaCell, areaWidth, direction, houseDir));
                    isAreaLine = false;
                }
            }
            // Closes a run that reaches the end of the strip, measuring its length up to
            // iterLimit.
            if (isAreaLine)
            {
                int areaX = direction == 0 ? startAreaCell : x;
                int areaY = direction == 0 ? y : startAreaCell;
                areas.Add(new RoadBuildArea(areaX, areaY, iterLimit - startAreaCell, areaWidth, direction, houseDir));
                isAreaLine = false;
            }
        }

        /// <summary>
        /// Finds an entry of the same width in the sorted list, then collects the fitting entries
        /// before that index and picks one at random. Entries after the found index are never
        /// considered. A found index of 0, or a negative not-found result, returns null.
        /// </summary>
        private BuildingInfo getSmallerInfo(BuildingInfo info, int reqestedWidth)
        {
            InfoComparator comparator = new InfoComparator();
            int curInfoIndex = _infoBySize.BinarySearch(info, comparator);
            if (curInfoIndex > 0)
            {
                List<BuildingInfo> suitableInfos = new List<BuildingInfo>();
                for (int i = curInfoIndex - 1; i >= 0; i--)
                {
                    BuildingInfo curInfo = _infoBySize[i];
                    if (curInfo.size.x <= reqestedWidth)
                        suitableInfos.Add(curInfo);
                }
                if (suitableInfos.Count > 0)
                {
                    int randomInfoId = _random.Next(0, suitableInfos.Count);
                    return suitableInfos[randomInfoId];
                }
            }
            return null;
        }

    }
}
