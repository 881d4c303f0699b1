/*
 * Fits a grid of X by Y square cells inside the rectangle given by world corners, keeping it
 * centered. It precomputes one world point per cell in row-major order. The conversions between
 * cell index, integer cell coordinates and world position, the nearest-cell search and the
 * neighbor offsets all read that shared static state. init must run before any lookup, and a later
 * init replaces the whole grid.
 */
using UnityEngine;

/// <summary>
/// Класс для работы с сеткой пазла.
/// Координаты - это координаты точек сетки. Квадраты по которым будут располагаться куски пазла будут лежать в квадрантах между точками.
/// </summary>
public static class PuzzleGrid
{
    /// <summary>
    /// Assigned by reference in init, not copied. Only entries 0 and 2 are read, as the minimum and
    /// maximum corner, so sizes come out positive when [0] is bottom-left and [2] is top-right.
    /// </summary>
    private static Vector3[] _corners = new Vector3[4];

    private static int _xCount;
    private static int _yCount;

    /// <summary>
    /// Grid bounds in whole pixels, filled by calculatePieceSize. minX..maxY below hold the same
    /// bounds converted to world units.
    /// </summary>
    private static int minPixelsX;
    private static int maxPixelsX;
    private static int minPixelsY;
    private static int maxPixelsY;

    private static float minX;
    private static float maxX;
    private static float minY;
    private static float maxY;

    private static float pieceWidth;
    private static float pieceHeight;

    /// <summary>
    /// One world point per cell, in the same row-major order as piece ids; built by setPoints and
    /// read only by closestPointIndex.
    /// </summary>
    private static Vector2[] points;

    /* если хранить квадрант под виболом - center = true
     * если хранить квадрант под левым верхним углом - center = false */
    private static bool _center = false;

    public static int X
    {
        get
        {
            return _xCount;
        }
    }

    public static int Y
    {
        get
        {
            return _yCount;
        }
    }

    /// <summary>
    /// x and y must be positive because calculatePieceSize divides by them. The order is required:
    /// calculatePieceSize needs the counts and corners, and setPoints needs minX, minY and
    /// pieceWidth, which are set before it.
    /// </summary>
    public static void init(Vector3[] corners, int x, int y, bool center)
    {
        _xCount = x;
        _yCount = y;
        _center = center;
        _corners = corners;

        calculatePieceSize();
        
        minX = CameraHelper.pixelsToUnits(minPixelsX);
        maxX = CameraHelper.pixelsToUnits(maxPixelsX);
        minY = CameraHelper.pixelsToUnits(minPixelsY);
        maxY = CameraHelper.pixelsToUnits(maxPixelsY);

        setPoints();
    }

    private static void calculatePieceSize()
    {
        int pieceSize = 0;

        int width = CameraHelper.unitsToPixels(_corners[2].x - _corners[0].x);
        int height = CameraHelper.unitsToPixels(_corners[2].y - _corners[0].y);

        // Pieces are square, so the tighter axis decides the size and integer division drops
        // remainders. Example: 1000 by 600 pixels with 8 by 6 cells gives min(125, 100) = 100.
        pieceSize = Mathf.Min(width / _xCount, height / _yCount);

        pieceWidth = CameraHelper.pixelsToUnits(pieceSize);
        pieceHeight = CameraHelper.pixelsToUnits(pieceSize);

        int pixelWidth = _xCount * pieceSize;
        // Half the unused width goes on each side. In the example 8 * 100 = 800, so minPixelsX =
        // left + 100 and maxPixelsX = left + 900.
        minPixelsX = CameraHelper.unitsToPixels(_corners[0].x) + (width - pixelWidth) / 2;
        maxPixelsX = minPixelsX + pixelWidth;

        int pixelHeight = _yCount * pieceSize;
        // Vertical centering works from the top edge down. In the example 6 * 100 = 600 fills the
        // height, so there is no offset and minPixelsY = top - 600.
        maxPixelsY = CameraHelper.unitsToPixels(_corners[2].y) - (height - pixelHeight) / 2;
        minPixelsY = maxPixelsY - pixelHeight;
    }

    public static float getGridWidth()
    {
        return maxX - minX;
    }

    public static int getGridPixelWidth()
    {
        return getPiecePixelSize() * _xCount;
    }

    public static float getGridHeight()
    {
        return maxY - minY;
    }

    public static int getGridPixelHeight()
    {
        return getPiecePixelSize() * _yCount;
    }

    public static float getPieceSize()
    {
        return pieceWidth;
    }

    public static int getPiecePixelSize()
    {
        return CameraHelper.unitsToPixels(pieceWidth);
    }

    /// <summary>
    /// Performs a linear scan over all cells and returns the cell index. On equal distances the
    /// lower index wins because the test is strict. victim is converted to Vector2 for distance, so
    /// z is ignored.
    /// </summary>
    public static int closestPointIndex(Vector3 victim)
    {
        int closest = 0;
        float distanceTo = distance(victim, points[closest]);
        float minDistance = distanceTo;
        for (int i = 1; i < points.Length; i++)
        {
            distanceTo = distance(victim, points[i]);
            if (distanceTo < minDistance)
            {
                closest = i;
                minDistance = distanceTo;
            }
        }

        return closest;
    }

    private static float _getXbyX(int x)
    {
        // Row 0 sits at minY and column 0 at minX. Example: minX = -4, pieceWidth = 1, x = 2 gives
        // -2, or -1.5 when _center adds half a piece.
        return minX + pieceWidth * x + (_center ? pieceWidth / 2 : 0);
    }

    private static float _getYbyY(int y)
    {
        return minY + pieceHeight * y + (_center ? pieceHeight / 2 : 0);
    }

    public static int indexToX(int index)
    {
        // Uses row-major indexing. With _xCount = 5, index 13 gives x = 3 here and y = 2 in
        // indexToY.
        return index % _xCount;
    }

    public static int indexToY(int index)
    {
        return index / _xCount;
    }

    public static int toIndex(int x, int y)
    {
        // Returns -1 for any cell outside the grid instead of an index, for example x = 5 when
        // _xCount is 5.
        if (x < 0 || x >= _xCount || y < 0 || y >= _yCount)
        {
            return -1;
        }
        return x + y * _xCount;
    }

    //получение id отталкиваясь от соседних элементов (вправо, влево, вверх, вниз)
    public static int[] getNeighborsMap(int id)
    {
        // Returns offsets relative to id, not ids: -1 and +1 unless id is in the first or last
        // column, -_xCount and +_xCount unless id is in the first or last row. On a 5 by 4 grid,
        // id 0 gives [1, 5], id 7 gives [-1, 1, -5, 5] and id 19 gives [-1, -5].
        int[] neighborsList = new int[0];
        if (id % _xCount != 0) { neighborsList = ArrayWizard.Add(neighborsList, -1); }
        if ((id + 1) % _xCount != 0) { neighborsList = ArrayWizard.Add(neighborsList, 1); }
        if (id >= _xCount) { neighborsList = ArrayWizard.Add(neighborsList, 0 - _xCount); }
        if (id < _xCount * _yCount - _xCount) { neighborsList = ArrayWizard.Add(neighborsList, 0 + _xCount); }

        return neighborsList;
    }

    public static int coordinatesToIndex(Vector2 coordinates)
    {
        // There is no bounds check, and the float-to-int cast truncates, so (3, 2) gives 13 while
        // off-grid coordinates yield an index outside the grid.
        return (int)(coordinates.x + coordinates.y * _xCount);
    }

    public static Vector2 indexToCoordinates(int id)
    {
        return new Vector2(indexToX(id), indexToY(id));
    }

    public static Vector2 coordinatesToPosition(Vector2 v)
    {
        // Rounds the coordinates to the nearest whole cell first, so fractional coordinates still
        // land exactly on a cell point.
        return new Vector2(_getXbyX(Mathf.RoundToInt(v.x)), _getYbyY(Mathf.RoundToInt(v.y)));
    }

    public static Vector2 coordinatesToPosition(Vector2 v, int id, int offset, int parent)
    {
        return new Vector2(_getXbyX(Mathf.RoundToInt(v.x)), _getYbyY(Mathf.RoundToInt(v.y)));
    }

    private static void setPoints()
    {
        int size = _xCount * _yCount;
        points = new Vector2[size];

        for (int i = 0; i < size; i++)
        {
            points[i] = new Vector2(_getXbyX(indexToX(i)), _getYbyY(indexToY(i)));
        }
    }

    public static Vector2 RotateCoordinates(int angle, Vector2 vector)
    {
        // angle 0 returns the vector untouched. Any other angle rotates about z, so 90 turns (1,
        // 0) into about (0, 1), with small float error.
        if (angle == 0)
            return vector;
        else
            return (Quaternion.Euler(0, 0, angle) * vector);
    }

    private static float distance(Vector2 victim, Vector2 target)
    {
        return (victim - target).magnitude;
    }

    public static Vector2[] getMinMaxRect()
    {
        // Element 0 holds the minimum corner and element 1 the maximum corner of the fitted grid,
        // in world units.
        Vector2[] result = new Vector2[2];

        result[0] = new Vector2(minX, minY);
        result[1] = new Vector2(maxX, maxY);

        return result;
    }
}
