// Stand-in for Vectrosity (the line-drawing kit, global namespace as the game uses it): a line keeps its points and the range to draw;
// Draw records which points would be drawn. Nothing is rendered.
using UnityEngine;

public enum LineType { Continuous, Discrete }
public enum Joins { Weld, Fill, None }

public class VectorLine
{
    static Camera lineCamera;
    public string name;
    public Vector3[] points3;
    public Material material;
    public float lineWidth;
    public LineType lineType;
    public Joins joins;
    public int minDrawIndex, maxDrawIndex;
    public Vector3[] drawn = new Vector3[0];

    public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
    {
        this.name = name; points3 = points; this.material = material; lineWidth = width; this.lineType = lineType;
        maxDrawIndex = points.Length - 1;
    }
    public static void SetCamera(Camera camera) => lineCamera = camera;
    public void ZeroPoints() { for (int i = 0; i < points3.Length; i++) points3[i] = Vector3.zero; }
    public void Draw()
    {
        int from = System.Math.Max(0, minDrawIndex), to = System.Math.Min(points3.Length - 1, maxDrawIndex);
        drawn = to < from ? new Vector3[0] : points3[from..(to + 1)];
    }
}
