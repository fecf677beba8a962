//A position on the grid of tiles, used as the key of the tile dictionary
public struct Point
{
    public int X { get; set; }

    public int Y { get; set; }

    public Point(int x, int y)
    {
        this.X = x;
        this.Y = y;
    }

    public static bool operator ==(Point first, Point second)
    {
        return first.X == second.X && first.Y == second.Y;
    }

    public static bool operator !=(Point first, Point second)
    {
        return !(first == second);
    }

    public static Point operator +(Point first, Point second)
    {
        return new Point(first.X + second.X, first.Y + second.Y);
    }

    public static Point operator -(Point first, Point second)
    {
        return new Point(first.X - second.X, first.Y - second.Y);
    }

    public override bool Equals(object obj)
    {
        // A boxed Point compares by value; null or any other type gives false.
        return obj is Point && this == (Point)obj;
    }

    public override int GetHashCode()
    {
        // Mixes both coordinates for the tile dictionary, e.g. (2,3) gives 2003; points such as
        // (1,0) and (0,1000) share a hash, and Equals then tells them apart.
        return X * 1000 + Y;
    }
}
