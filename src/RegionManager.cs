/*
 * Splits a round map into regions on a width by height grid of Nodes, one region per city followed
 * by one per outpost. init builds the grid, marks the cells inside the inscribed circle and
 * creates a Region for each centre. separate then grows the radii until the circles touch, claims
 * the cells inside each circle in list order, and flood-fills the remaining cells outward from
 * each region's border ring. The region index stored on a node equals the region's position in
 * regions, so getRegionByCords can map a cell back to its Region.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using worldGenerator;
using worldGenerator.city;
using worldGenerator.city.building;

public class RegionManager
{
    private Node[,] _nodes;
    private bool _isWorldRound;
    private int _width;
    private int _height;
    private List<City> _cities;
    private List<Outpost> _outposts;
    private List<Region> _regions;
    /// <summary>
    /// Entry i is region i's frontier: claimed cells whose neighbours may still be free. The fill
    /// ends when every frontier is empty.
    /// </summary>
    private List<List<Node>> _checkedNodes;

    public RegionManager()
    {

    }
    
    public void init(int width, int height, bool isWorldRound, List<City> cities, List<Outpost> outposts)
    {
        _isWorldRound = isWorldRound;
        _width = width;
        _height = height;
        _cities = cities;
        _outposts = outposts;

        _regions = new List<Region>();
        _checkedNodes = new List<List<Node>>();
        
        // Indexed as [x, y], with x below width and y below height.
        _nodes = new Node[width, height];
        
        for(int i = 0; i < _width; i++)
        {
            for(int j = 0; j < _height;j++)
            {
                _nodes[i, j] = new Node(i, j);

                if (cellInMap(i, j))
                {
                    _nodes[i, j].inRoundMap = true;
                }
            }
        }
        
        Debug.Log("Cities in Regions "+_cities.Count);
        foreach(City city in _cities)
        {
            _checkedNodes.Add(new List<Node>());
            // City regions start at the city's radius.
            Region region = new Region(city.position.x, city.position.y);
            region.radius = city.radius;
            _regions.Add(region);
        }
        
        foreach(Outpost outpost in _outposts)
        {
            _checkedNodes.Add(new List<Node>());
            // Outpost regions start at radius 0.
            Region region = new Region(outpost.position.x, outpost.position.y);
            _regions.Add(region);
        }
    }

    /// <summary>
    /// True when every region has touched a neighbour, and true at once for an empty list.
    /// </summary>
    private bool madedRawRegion()
    {
        bool result = true;
        
        foreach(Region region in _regions)
        {
            if(!region.hasRawForm)
            {
                return false;

            }
        }

        return result;
    }

    /// <summary>
    /// Step 1 grows every radius by 1 per pass until each circle touches a neighbour. A region only
    /// gets its raw form by touching another one, so a lone region keeps its radius.
    /// </summary>
    public void separate()
    {
        int count = _regions.Count;
        
        // With one region or none the loop is skipped, because there is nothing to touch.
        while(count > 1 && !madedRawRegion())
        {    
            for(int i = 0; i < count; i++)
            {
                Region region = _regions[i];
                
                if(!region.hasRawForm)
                {
                    for(int j = 0; j < count; j++)
                    {
                        if(j!=i)
                        {
                            Region target = _regions[j];
                            
                            // The circles touch or overlap when the gap is at most zero, and both
                            // regions then stop growing.
                            if(distance(region, target) <= 0)
                            {
                                region.hasRawForm = true;
                                target.hasRawForm = true;
                             }
                        }
                    }
                    // This still grows in the pass where the region just touched, so a touching
                    // pair can end up overlapping by up to 1.
                    region.radius += 1f;
                }
            }
        }

        int number = 0;
        foreach(Region region in _regions)
        {            
            // Scans a box of side 2r-1 around the centre. With r = 5 at (20, 20), the size is 9
            // and the scan covers 15..24 on both axes.
            float size = region.radius * 2 - 1;
            
            int minX = (int)(region.centerX - size/2);
            int maxX = (int)(region.centerX + size/2);
            
            int minY = (int)(region.centerY - size/2);
            int maxY = (int)(region.centerY + size/2);
            
            for(int nodeX = minX; nodeX <= maxX; nodeX++)
            {
                for(int nodeY = minY; nodeY <= maxY; nodeY++)
                {
                    if(cellInMap(nodeX, nodeY))
                    {
                        if(isCellInCircle(region.centerX, region.centerY, region.radius, nodeX, nodeY, 0.5f))
                        {
                            // Cells already claimed by an earlier region stay with it, so overlaps
                            // go to the lower index.
                            if(_nodes[nodeX, nodeY].region == Node.UNDEFINE_REGION)
                            {
                                region.addNode(_nodes[nodeX, nodeY]);
                                _nodes[nodeX, nodeY].region = number;
                                
                                // Cells inside radius r but not inside r-1 form the border ring
                                // that seeds the flood fill.
                                if(!isCellInCircle(region.centerX, region.centerY, region.radius-1, nodeX, nodeY, 0.5f))
                                {
                                    _checkedNodes[number].Add(_nodes[nodeX, nodeY]);
                                }
                            }
                        }
                    }
                }
            }
            // number follows the list index, so node region values match positions in _regions.
            number++;
        }
        extendRegions();
    }

    /// <summary>
    /// Repeats passes until no frontier has cells left. Each pass works on a copy, because
    /// openNeigbours adds to and removes from the live frontier.
    /// </summary>
    private void extendRegions()
    {
        int iter = 0;

        while(!extended())
        {
            for (int i = 0; i < _regions.Count; i++)
            {
                
                List<Node> temp = new List<Node>();
                temp.AddRange(_checkedNodes[i]);
                for (int j = temp.Count - 1; j >= 0; j--)
                {
                    openNeigbours(temp[j], _regions[i]);
                }
            }
            iter++;
        }
    }

    /// <summary>
    /// Claims at most one free neighbour per call, tried in the order +x, -x, +y, -y, because ||
    /// stops at the first success. A node leaves its frontier only when no neighbour could be
    /// claimed; otherwise it is revisited on the next pass.
    /// </summary>
    private void openNeigbours(Node node, Region region)
    {
        if (openIn(node, 1, 0, region) ||
            openIn(node, -1, 0, region) ||
            openIn(node, 0, 1, region) ||
            openIn(node, 0, -1, region))
        {

        }
        else
        {
            // node.region doubles as the index of the frontier list.
            _checkedNodes[node.region].Remove(node);
        }
    }

    private bool extended()
    {
        foreach(var check in _checkedNodes)
        {
            if(check.Count != 0)
            {
                return false;
            }

        }
        return true;
    }

    /// <summary>
    /// Neighbours are not bounds-checked. Every frontier cell passed cellInMap, and for a square
    /// grid that circle keeps one cell clear of each edge, so x±1 and y±1 stay in range.
    /// </summary>
    private bool openIn(Node node, int dirX, int dirY, Region region)
    {
        int x = node.x + dirX;
        int y = node.y + dirY;
        if (canOpen(_nodes[x,y]))
        {
            // The neighbour takes the source node's region and joins that region's frontier.
            _nodes[x,y].region = node.region;
            region.addNode(_nodes[x,y]);
            _checkedNodes[node.region].Add(_nodes[x, y]);
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only free cells inside the round map can be claimed, which also stops the fill at the
    /// circle's edge.
    /// </summary>
    private bool canOpen(Node node)
    {
        return node.region == Node.UNDEFINE_REGION && node.inRoundMap;   
    }

    /// <summary>
    /// centers is right, but really size is like 99 instead 100 and radius is 49 not 50
    /// </summary>
    private bool cellInMap(int x, int y)
    {
        // Uses the width for the radius on both axes, so the circle assumes a square grid. A cell
        // counts when its centre distance plus 0.5 is under the radius.
        return isCellInCircle(_width / 2 - 1, _height / 2 - 1, _width / 2 - 1, x, y, 0.5f);
    }

    public void visualize()
    {
    }

    public Region getRegionByCords(int x, int y)
    {
        int regionNumber = _nodes[x, y].region;

        // Unclaimed cells have region -1 and return null.
        if (regionNumber < 0 || regionNumber > _regions.Count)
        {
            return null;
        }
        return _regions[regionNumber];
    }

    /// <summary>
    /// Spreads regions evenly around the hue circle at full saturation and value. For example,
    /// region 2 of 4 gets hue 0.5.
    /// </summary>
    private static Color getColor(int region, int regions)
    {
        float h = 1f / regions;
        float s = 1;
        float v = 1;
        return Color.HSVToRGB(h*region, s, v);
    }

    /// <summary>
    /// The gap between two circles: centre distance minus both radii, negative when they overlap.
    /// Centres 10 apart with radii 3 and 4 give 3.
    /// </summary>
    private static float distance(Region region, Region target)
    {
        return Mathf.Sqrt(Mathf.Pow(target.centerX - region.centerX, 2) + Mathf.Pow(target.centerY - region.centerY, 2)) - (target.radius + region.radius);
    }

    /// <summary>
    /// Expands (d + pR)² &lt; r², so it tests whether a disc of radius pR around the point lies
    /// strictly inside the circle. With r = 5 and pR = 0.5, d must be below 4.5.
    /// </summary>
    private static bool isCellInCircle(float x0, float y0, float r, float pX, float pY, float pR)
    {
        if((x0-pX)*(x0-pX) + (y0-pY)*(y0-pY) + 2*Mathf.Sqrt(((x0 - pX) * (x0 - pX) + (y0 - pY) * (y0 - pY)))*pR + pR*pR < r*r)
        {
            return true;
        }
        return false;
    }
   
    public List<Region> regions { get => _regions; }
}
