using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The editor's shape jobs through the editor scene of the start: drawing, selecting, moving,
/// rotating and scaling the selection, and editing a shape's points.
/// </summary>
public class EditorShapesTest : EngineTest
{
    public EditorShapesTest()
    {
        GB.LevelName = "t";
        Open("editor");
    }

    /// <summary>
    /// The live shapes of that name, in the order they were drawn.
    /// </summary>
    static RageSpline[] Shapes(string name)
    {
        return Engine.SceneObjects.Where(go => go != null && go.name == name).Select(go => go.GetComponent<RageSpline>()).ToArray();
    }

    static void AssertPoints(RageSpline shape, params float[] xy)
    {
        Assert.Equal(xy.Length / 2, shape.GetPointCount());
        for (int i = 0; i < xy.Length / 2; i++)
        {
            Vector3 p = shape.GetPositionWorldSpace(i);
            Assert.Equal(xy[2 * i], p.x, 2);
            Assert.Equal(xy[2 * i + 1], p.y, 2);
        }
    }

    static string ParentOf(RageSpline shape)
    {
        return shape.transform.parent.name;
    }

    /// <summary>
    /// A box from (0, 0) to (4, 2) drawn with the box tool, then the select tool taken.
    /// </summary>
    static RageSpline DrawBoxAndSelectTool()
    {
        Run("click Button_box", "drag 0 0 4 2", "click Button_move");
        return Shapes("b").Single();
    }

    [Fact]
    public void TapsThenCreateMakeAPolygonWithAPointAtEachTap()
    {
        Run("click Button_polygon", "tap -8 -8", "tap -4 -8", "tap -4 -4", "click Button_create", "wait 0.2");

        RageSpline polygon = Shapes("p").Single();
        Assert.Equal("drag", polygon.tag);
        Assert.Equal("Centr", ParentOf(polygon));
        AssertPoints(polygon, -8, -8, -4, -8, -4, -4);
        Assert.Empty(GameObject.FindGameObjectsWithTag("point"));
    }

    [Theory]
    [InlineData("Button_box", "b", new float[] { 0, 0, 4, 0, 4, 2, 0, 2 })]
    [InlineData("Button_circle", "c", new float[] { 0, 0, 2, 1, 4, 0, 2, -1 })]
    [InlineData("Button_line", "l", new float[] { 0, -0.25f, 0, 0.25f, 4, 0.25f, 4, -0.25f })]
    public void ADragWithADrawingToolMakesAFinishedShapeSpanningThePointerPath(string button, string name, float[] points)
    {
        Run("click " + button, "drag 0 0 4 " + (name == "l" ? "0" : "2"));

        RageSpline shape = Shapes(name).Single();
        Assert.Equal("drag", shape.tag);
        Assert.Equal("Centr", ParentOf(shape));
        AssertPoints(shape, points);

        // Drawing the next shape finishes the selection of the first: it goes back under Objects.
        Run("drag 6 6 8 8");
        Assert.Equal("Objects", ParentOf(shape));
        Assert.Equal(2, Shapes(name).Length);
    }

    [Fact]
    public void TapShiftTapLassoAndEmptyTapSelectAndClear()
    {
        Run("click Button_box", "drag 0 0 2 2", "drag 4 0 6 2", "click Button_move");
        RageSpline[] boxes = Shapes("b");

        Run("tap 1 1");
        Assert.Equal(new[] { "Centr", "Objects" }, boxes.Select(ParentOf));
        Run("tap 5 1 LeftShift");
        Assert.Equal(new[] { "Centr", "Centr" }, boxes.Select(ParentOf));
        Assert.Equal(boxes, Draw_my.object_sel);

        Run("tap 10 8");
        Assert.Equal(new[] { "Objects", "Objects" }, boxes.Select(ParentOf));
        Assert.Empty(Draw_my.object_sel);

        // The lasso: a drag from empty space over both shapes takes each one it passes.
        Run("drag -1 1 7 1");
        Assert.Equal(new[] { "Centr", "Centr" }, boxes.Select(ParentOf));
        Assert.Equal(3f, Find<Transform>("Centr").position.x, 2);
    }

    [Fact]
    public void ALockedShapeIsSelectedButStaysOutOfTheGroup()
    {
        Run("click Button_box", "drag 0 0 2 2", "drag 4 0 6 2", "click Button_move");
        RageSpline[] boxes = Shapes("b");
        Run("tap 5 1", "key L", "tap 10 8");

        Run("tap 1 1", "tap 5 1 LeftShift");
        Assert.Equal(boxes, Draw_my.object_sel);
        Assert.Equal(new[] { "Centr", "Objects" }, boxes.Select(ParentOf));

        // Dragging the group leaves the locked shape where it was.
        Run("drag 1 1 1 3");
        AssertPoints(boxes[0], 0, 2, 2, 2, 2, 4, 0, 4);
        AssertPoints(boxes[1], 4, 0, 6, 0, 6, 2, 4, 2);
    }

    [Fact]
    public void ADragOnTheSelectionMovesIt()
    {
        RageSpline box = DrawBoxAndSelectTool();
        Run("tap 1 1", "drag 1 1 3 2");

        AssertPoints(box, 2, 1, 6, 1, 6, 3, 2, 3);
        Assert.Equal("Centr", ParentOf(box));
    }

    [Fact]
    public void RotatingBakesTheTurnIntoThePointsOnRelease()
    {
        RageSpline box = DrawBoxAndSelectTool();
        Run("tap 1 1", "click Button_rotate", "drag 6 1 2 5");

        // A quarter turn round Centr (2, 1), kept in the points while Centr is back at 0.
        Transform centr = Find<Transform>("Centr");
        Assert.Equal(0f, centr.eulerAngles.z, 2);
        Assert.Equal(0f, box.transform.eulerAngles.z, 2);
        AssertPoints(box, 3, -1, 3, 3, 1, 3, 1, -1);
    }

    [Fact]
    public void ScalingFollowsThePointersDistanceFromCentrAndFramesTheSelection()
    {
        RageSpline box = DrawBoxAndSelectTool();
        Run("tap 1 1", "click Button_scale");
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Ramka 0").transform.position);
        Assert.Equal(new Vector3(4, 2, 0), GameObject.Find("Ramka 2").transform.position);

        // From 4 to 8 away from Centr (2, 1): twice the size.
        Run("drag 6 1 10 1");
        Assert.Equal(2f, Find<Transform>("Centr").localScale.x, 2);
        AssertPoints(box, -2, -1, 6, -1, 6, 3, -2, 3);
        Assert.Equal(new Vector3(-2, -1, 0), GameObject.Find("Ramka 0").transform.position);
        Assert.Equal(new Vector3(6, 3, 0), GameObject.Find("Ramka 2").transform.position);
    }

    [Fact]
    public void ADoubleTapOpensPointEditingWhereMarkersMoveAndAddPoints()
    {
        RageSpline box = DrawBoxAndSelectTool();
        // Taps 0.3 s apart are not a double tap; the next one, 0.2 s later, is.
        Run("tap 1 1", "wait 0.3", "tap 1 1");
        Assert.Equal("b", box.name);
        Run("tap 1 1");
        Assert.Equal("b_edit", box.name);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(box.GetPositionWorldSpace(i), GameObject.Find("Point " + i).transform.position);
        }

        Run("drag 4 2 5 3");
        AssertPoints(box, 0, 0, 4, 0, 5, 3, 0, 2);
        Assert.Equal(new Vector3(5, 3, 0), GameObject.Find("Point 2").transform.position);

        // The add-point tool puts a point on the outline nearest the tap.
        Run("click Button_addpoint", "tap 2 0.1");
        AssertPoints(box, 0, 0, 2, 0, 4, 0, 5, 3, 0, 2);
        Assert.NotNull(GameObject.Find("Point 4"));
    }
}
