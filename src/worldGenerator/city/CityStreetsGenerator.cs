/*
 * Lays out a city's streets on its grid. It first adds one horizontal main street across the
 * middle row band, then a random number of vertical and horizontal minor streets, and finally
 * marks every street's road strip as forbidden on the grid. init must run before generateForCity,
 * because it sets the random source, the settings and the band width that every street shares.
 * Each street is appended to city.streets, with the main street first.
 */
using System;
using System.Collections.Generic;
using worldGenerator.city.street;

namespace worldGenerator.city
{
    public class CityStreetsGenerator
    {
        private System.Random _random;
        private CitiesSettings _config;
        private int _streetWidth;
        private City _city;

        public CityStreetsGenerator()
        {
        }

        public void init(CitiesSettings config, System.Random random)
        {
            _random = random;
            _config = config;
            // Band width is one house depth on each side of the road, e.g. MaxHouseWidth 4 and
            // RoadWidthCells 2 give 10.
            _streetWidth = config.MaxHouseWidth * 2 + config.RoadWidthCells; 
        }

        public void generateForCity(City city)
        {
            _city = city;
            generateMainStreet(city);
            // Direction 1 places streets along columns (vertical) and 0 along rows (horizontal),
            // matching Street's direction.
            int maxMinorStreetCountVert = calcMaxMinorStreetsCount(1, city);
            int maxMinorStreetCountHorz = calcMaxMinorStreetsCount(0, city);
            // Random.Next(max) returns 0 to max-1, so the computed maximum itself is never chosen
            // and a maximum of 0 yields no streets.
            int minorStreetHorzCount = _random.Next(maxMinorStreetCountHorz);
            int minorStreetVertCount = _random.Next(maxMinorStreetCountVert);
            generateMinorVert(minorStreetVertCount, city);
            generateMinorHorz(minorStreetHorzCount, city);
            // Runs after all streets exist; only each road strip is forbidden, not the house bands
            // beside it.
            initForbiddenRoadCells();
        }               

        private void initForbiddenRoadCells()
        {
            List<Street> streets = _city.streets;
            CityGrid grid = _city.grid;
            foreach (Street street in streets)
            {
                grid.addForbiddenArea(street.roadBounds);
            }
        }

        /// <summary>
        /// Places count streets one after another across the span starting at cellsUsed and
        /// cellsLeft cells long. Each street is centred lengthwise on the city through border =
        /// radius-1-maxLength/2. After each street the span start moves past that street's band, so
        /// the next one cannot overlap it.
        /// </summary>
        private void generateMinor(int count, int cellsUsed, int cellsLeft, int direction)
        {
            for (int i = 0; i < count; i++)
            {
                int streetsLeft = count - i;
                int pos = getMinorStreetPos(cellsUsed, cellsLeft, streetsLeft);     
                int maxLength = _city.grid.getMaxLengthWithWidthAt(pos, _streetWidth, 0);
                int border = (_city.radius - 1 - maxLength / 2);
                int cellX;
                int cellY;
                if (direction == 1)
                {
                    cellX = pos;
                    cellY = border;
                }
                else 
                {
                    cellX = border;
                    cellY = pos;
                }
                Street minorSteet = new Street(cellX, cellY, maxLength, _streetWidth, _config.RoadWidthCells, false, direction);
                _city.streets.Add(minorSteet);
                // Shrinks the remaining span by the cells just consumed: cellsUsed 0, cellsLeft
                // 40, pos 7 and width 10 give cellsLeft 23 and cellsUsed 17.
                cellsLeft -= (pos + _streetWidth - cellsUsed);
                cellsUsed = pos + _streetWidth;
            }
        }

        private void generateMinorVert(int streetsCount, City city)
        {
            generateMinor(streetsCount, 0, city.grid.width, 1);
        }

        /// <summary>
        /// Splits horizontal streets between the rows before the main street's band and the rows
        /// after it. With radius 20 and width 10, the first span is rows 0 to 13 and the second
        /// starts at row 24, also 14 rows long. An odd count gives the extra street to the second
        /// span.
        /// </summary>
        private void generateMinorHorz(int streetsCount, City city)
        {
            int leftCells = 0;
            int rightCells = city.radius - 1 - _streetWidth / 2;
            int leftStreetCount = streetsCount / 2;
            generateMinor(leftStreetCount, 0, rightCells, 0);

            leftCells = city.radius - 1 - _streetWidth / 2 + _streetWidth;
            rightCells = city.radius - 1 - _streetWidth / 2;
            int rightStreetCount = streetsCount - leftStreetCount;
            generateMinor(rightStreetCount, leftCells, rightCells, 0);
        }

        /// <summary>
        /// Picks a random start that still leaves room for the remaining streetsLeft-1 bands after
        /// this one. E.g. cellsUsed 0, cellsLeft 40, width 10 and 3 streets left give Next(0, 10),
        /// so the start is 0 to 9. Random.Next throws when that upper bound falls below cellsUsed.
        /// </summary>
        private int getMinorStreetPos(int cellsUsed, int cellsLeft, int streetsLeft)
        {
            int minPosition = cellsUsed;
            int streetsWidth = (streetsLeft - 1) * _streetWidth;
            int maxPosition = (cellsUsed + cellsLeft);           
            int maxAvailableCell;
            if (streetsWidth == 0)
            {
                maxAvailableCell = maxPosition - _streetWidth;
            }
            else 
            { 
                maxAvailableCell = maxPosition - streetsWidth - _streetWidth;
            }
            return _random.Next(minPosition, maxAvailableCell);
        }

        /// <summary>
        /// Centres the main band on row radius-1 and centres its grid-derived length the same way
        /// along x. E.g. radius 20 and width 10 give minY 14, and a length of 30 gives x 4.
        /// </summary>
        private void generateMainStreet(City city)
        {
            int initialWidth = _config.RoadWidthCells + _config.MaxHouseWidth * 2;
            int initialMinY = city.radius - 1 - initialWidth / 2;
            int length = city.grid.getMaxHorizontalLengthWithWidthAt(initialMinY, initialWidth);
            Street mainStreet = new Street(city.radius - 1 - length / 2, initialMinY, length, _streetWidth,  _config.RoadWidthCells, true, 0);
            city.streets.Add(mainStreet);
        }

        /// <summary>
        /// The horizontal count leaves out the main band and is halved, then doubled, so it is
        /// always even. Grid height 50 and width 10 give (40/2/10)*2 = 4. The vertical count is
        /// also based on grid height: 50/10 = 5.
        /// </summary>
        private int calcMaxMinorStreetsCount(int direction, City city)
        {
            CityGrid grid = city.grid;
            if (direction == 0)
            {
               return (grid.height - _streetWidth) / 2 / _streetWidth * 2;
            } else
            {
                return grid.height / _streetWidth;
            }
        }
    }
}
