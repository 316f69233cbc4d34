/*
 * Picks random flat points from a FlatMapContainer where a circle of a given radius fits on
 * zero-height ground, away from the map edge and, for a round world, inside the world circle. init
 * must run before findFreePos. The seeded generator makes the picks repeatable, and reset restarts
 * the sequence. Subclasses can override isOverlapWithExisting to reject spots near things already
 * placed.
 */
using System;
using UnityEngine;

namespace worldGenerator
{
    [Serializable]
    public class FreePlaceFinder
    {
        protected int maxTriesToPlace = 100;

        private int _width;
        private int _height;

        protected System.Random _random;
        protected int _seed;
        protected bool _roundWorld;

        protected FlatMapContainer _flatMap;

        public void init(FlatMapContainer flatMap, bool isRound, int seed)
        {
            _seed = seed;
            _roundWorld = isRound;
            _flatMap = flatMap;
            reset();
            _width = flatMap.width;
            _height = flatMap.height;
        }

        public virtual void reset()
        {
            _random = new System.Random(_seed);
        }

        public Vector2Int findFreePos(int radius)
        {
            for (var i = 0; i < maxTriesToPlace; i++)
            {
                // Needs at least one flat point, because with none there is no point to take.
                var posId = _random.Next(_flatMap.flatPointsCount());
                Vector2Int p = _flatMap.flatPoints[posId];
                if (isValidPos(p, radius))
                {
                    return p;
                }
            }


            // (0,0) can never pass canBePlaced, since its xMin is at most 0, so callers can treat
            // zero as no place found.
            return Vector2Int.zero;
        }

        private bool isValidPos(Vector2Int pos, int radius)
        {
            return !isOverlapWithExisting(pos, radius) && canBePlaced(pos, radius);
        }

        private bool canBePlaced(Vector2Int point, int radius)
        {
            if (_roundWorld && !isFitsToRoundWorldBounds(point, radius))
            {
                return false;
            }

            var xMin = point.x - radius;
            var xMax = point.x + radius;
            var yMin = point.y - radius;
            var yMax = point.y + radius;
            // The square around the point must lie strictly inside the map, e.g. radius 3 needs x
            // between 4 and width - 4.
            if (xMin <= 0 || yMin <= 0 || xMax >= _width || yMax >= _height)
            {
                return false;
            }

            for (var i = xMin; i <= xMax; i++)
            for (var j = yMin; j <= yMax; j++)
            {
                // Only non-flat cells inside the circle reject the spot; cells in the square's
                // corners beyond the radius are ignored.
                if (_flatMap.flatteredMap[i, j] == 0)
                {
                    continue;
                }

                if (isPointInCircle(point.x, point.y, radius, i, j))
                {
                    return false;
                }
            }

            return true;
        }

        private bool isFitsToRoundWorldBounds(Vector2Int point, int radius)
        {
            var centerX = _width / 2;
            var centerY = _height / 2;
            var circleR = centerX;

            // Strict test that the whole circle stays inside the world circle: with width 960 (R =
            // 480) and radius 20, the centre must be closer than 460 to the middle.
            return distance2(point.x, point.y, centerX, centerY) < ((circleR - radius) * (circleR - radius));
        }

        protected virtual bool isOverlapWithExisting(Vector2Int c, int r)
        {
            return false;
        }

        protected static bool isPointInCircle(int x0, int y0, int r, int pX, int pY)
        {
            float dX = (x0 - pX);
            float dY = (y0 - pY);
            return (dX * dX + dY * dY) <= (r * r);
        }

        protected static float distance2(float objectX, float objectY, float targetX, float targetY)
        {
            var xDistance = targetX - objectX;
            var yDistance = objectY - targetY;
            return xDistance * xDistance + yDistance * yDistance;
        }

        protected static float distanceWR2(float objectX, float objectY, float objectR, float targetX, float targetY,
            float targetR)
        {
            // Negative exactly when the two circles overlap: centres 10 apart with radii 4 and 5
            // give 100 - 81 = 19, so no overlap.
            return distance2(objectX, objectY, targetX, targetY) - (objectR + targetR) * (objectR + targetR);
        }
    }
}
