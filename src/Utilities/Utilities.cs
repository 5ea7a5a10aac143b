/*
 * Static helpers for time and date strings, logging, screen, canvas and world conversions,
 * frame-rate independent damping, debug lines and 2D polygon geometry. The only shared state is a
 * private four-slot corner array that GetRectTransformCenterScreenPoint reuses.
 * closestPointOutsidePolygon passes the result of closestSegment, which uses closestPointIndex and
 * getAngle, into nearestPointOnLine. CheckShapeOverlap builds on SAT and TriangleAreaDoubled, and
 * IsPointInPolygon4 sums GetAngle results.
 */
using Rewired;
using System;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using System.Net;
using System.Security.Cryptography;
using System.Linq;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;

[System.Serializable]
public class Utilities {
    
    // Returns the center of the transform's rect on the screen.
    private static Vector3[] _worldCornersCache = new Vector3[4];

    // convert Tansform.position to screen point on canvas
    // Note: be mindful that the (0,0) is in the bottom left, and (X,Y)
    // goes from lower left, to upper right till (Max_X, Max_Y)
    public static Vector3 GetRectTransformCenterScreenPoint(RectTransform rectTransform, Camera camera = null) {

        // sanity check
        if (rectTransform == null) {
            // A null rect gives Vector3.zero, which is the same value as a real point at the
            // bottom-left corner of the screen.
            return Vector3.zero;
        }

        // GetWorldCorners fills the shared array as bottom-left, top-left, top-right,
        // bottom-right, so slots 0 and 2 are opposite corners and their midpoint is the center of
        // the rect.
        rectTransform.GetWorldCorners(_worldCornersCache);
        Vector3 world = (_worldCornersCache[0] + _worldCornersCache[2]) * 0.5f;
        // With a null camera, as for an overlay canvas, the world x and y are used as pixels
        // directly; z of the result is 0.
        return (Vector3)RectTransformUtility.WorldToScreenPoint(camera, world);
    }

    // get the name of the founding variable - for nameing properties, etc
    public static string GetTypedVariableName<T>(T item) where T : class
    {
        // Returns the name of the first public property of T; for new { speed } that is 'speed'.
        // If T has no public properties, this throws IndexOutOfRangeException.
        return typeof(T).GetProperties()[0].Name;        
    }

    // create a deep copy of an object, such that sub-objects
    // are not linked - currently used for the action transpose objects
    // - and player dialog objects; as well as the dialog debugging additive
    // tot the dialog history button
    public static object DeepClone(object obj)
    {
        object objResult = null;
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Every object in the graph must be marked [Serializable], or Serialize throws.
            bf.Serialize(ms, obj);

            // Rewinds the stream so that Deserialize reads from the start.
            ms.Position = 0;
            objResult = bf.Deserialize(ms);
        }
        return objResult;
    }

    // a dumb, one-layer deep copy of a List<> of PlayerAction instancecs
    public static List<PlayerAction> ActionListDeepCopy(List<PlayerAction> selectedActionList)
    {
        List<PlayerAction> resultActionList = new List<PlayerAction>();
        
        for (int action = 0; action < selectedActionList.Count; action++)
        {
            // Copies references: adding or removing entries in the result leaves the source list
            // alone, but a change to an action's field shows in both lists.
            resultActionList.Add(selectedActionList[action]);
        }

        return resultActionList;
    }

    public static List<string> GetDuplicatesFromStringList(List<string> selectedList)
    {
        List<string> duplicateItemList = new List<string>();
        // Each repeated value appears once, in order of first occurrence: [a, b, a, c, b, a] gives
        // [a, b].
        duplicateItemList = selectedList.GroupBy(x => x)
                                .Where(group => group.Count() > 1)
                                .Select(group => group.Key)
                                .ToList();

        return duplicateItemList;
    }


    public static string ConvertSecondsToTimer(float selectedSeconds)
    {
        float minutes = Mathf.Floor(selectedSeconds / 60);
        float seconds = Mathf.RoundToInt(selectedSeconds % 60);
        // 125.6 seconds gives minutes 2 and seconds round(5.6) = 6, so the result is 2:06. Minutes
        // are not padded; seconds always take two digits.
        return string.Format("{0:0}:{1:00}", minutes, seconds);
    }

    public static Resolution ConvertToUnityResolutionFormat(ScreenResolution selectedResolution)
    {
        Resolution resolution = new Resolution();
        
        // A null input returns a Resolution with every field 0.
        if (selectedResolution != null)
        {
            resolution.width = selectedResolution.width;
            resolution.height = selectedResolution.height;
            resolution.refreshRate = selectedResolution.refreshRate;
        }

        return resolution;
    }
    
    public static string FormatCurrentDayString()
    {        
        DayOfWeek currentDayOfWeek;
        int dayOfMonth;

        // Weekend days move to the nearest weekday and the day number moves with them: Saturday
        // the 13th reads FRIDAY, 13TH becomes FRIDAY, 12TH, and Sunday the 13th becomes MONDAY,
        // 14TH.
        if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
        {
            // shift back to friday
            currentDayOfWeek = DayOfWeek.Friday;
            // AddDays carries across month ends, so Saturday the 1st gives the last day of the
            // previous month, not 0.
            dayOfMonth = DateTime.Now.AddDays(-1).Day;
        }
        else if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
        {
            // shift forward to monday
            currentDayOfWeek = DayOfWeek.Monday;
            dayOfMonth = DateTime.Now.AddDays(1).Day;
        }
        else
        {
            currentDayOfWeek = DateTime.Now.DayOfWeek;
            dayOfMonth = DateTime.Now.Day;
        }
        

        // safe to assume current day doesn't hit these ranges
        if(currentDayOfWeek == DayOfWeek.Saturday)
        {
            currentDayOfWeek = DayOfWeek.Friday;
            dayOfMonth--;
        } else if (currentDayOfWeek == DayOfWeek.Sunday)
        {
            currentDayOfWeek = DayOfWeek.Monday;
            dayOfMonth++;
        }
        

        string daySuffix = GetDaySuffix(dayOfMonth);

        return currentDayOfWeek.ToString().ToUpper() + ", " + dayOfMonth.ToString() + daySuffix.ToUpper();
    }

    public static string GetDaySuffix(int dayOfMonth)
    {
        // 11th, 12th and 13th take "th"
        if (dayOfMonth % 100 >= 11 && dayOfMonth % 100 <= 13)
        {
            return "th";
        }

        // 22 is outside 11–13 and 22 % 10 = 2, which gives 'nd'; 12 falls inside 11–13 and takes
        // 'th'.
        switch (dayOfMonth % 10)
        {
            case 1:
                return "st";
            case 2:
                return "nd";
            case 3:
                return "rd";
            default:
                return "th";
        }
    }

    public static string ConvertTimeToClockFormat(float selectedTime)
    {
        TimeSpan t = TimeSpan.FromSeconds(selectedTime);
        // The format is minutes:seconds:hundredths with two digits each, so 75.25 s gives
        // 01:15:25. TimeSpan.Minutes holds only 0–59, so 3700 s gives 01:40:00.
        return string.Format("{0:D2}:{1:D2}:{2:D2}",
                        t.Minutes,
                        t.Seconds,
                        t.Milliseconds / 10 % 100);
    }

    public static string ConvertTimeToIDFormat(float selectedTime)
    {
        TimeSpan t = TimeSpan.FromSeconds(selectedTime);
        // Same fields as ConvertTimeToClockFormat, with underscores: 75.25 s gives 01_15_25.
        return string.Format("{0:D2}_{1:D2}_{2:D2}",
                        t.Minutes,
                        t.Seconds,
                        t.Milliseconds / 10 % 100);
    }

    public static void LogError(string selectedError) {
        // The console and the tool log get the error before the scene lookup, so they receive it
        // even when no manager exists.
        Debug.LogError(selectedError);
        ToolsLogs.WriteLogHeading("ERROR: " + selectedError);

        GameObject managerObj = GameObject.FindWithTag("PlayerInputReader");
        // If no object tagged PlayerInputReader with a Manager exists, the on-screen dialog
        // timeline is skipped without any message.
        if(managerObj == null)
        {
            return;
        }

        Manager manager = managerObj.GetComponent<Manager>();
        if(manager == null)
        {
            return;
        }

        manager.guiDebug.AddStringToDialogTimeline("ERROR: " + selectedError, LogLineType.Manager);
    }

    public static void LogWarning(string selectedWarning) {
        // Warnings go only to the console and the tool log, never to the dialog timeline.
        Debug.LogWarning(selectedWarning);
        ToolsLogs.WriteLogHeading("WARNING: " + selectedWarning);
    }

    public static bool IsPointOffScreen(Vector2 selectedPoint) {

        // The comparisons are strict, so a point exactly on a screen edge counts as on screen.
        if (selectedPoint.x > Screen.width || selectedPoint.x < 0 || selectedPoint.y > Screen.height || selectedPoint.y < 0) {
            return true;
        }

        return false;
    }

    public static Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {

        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        // The plane has normal Vector3.forward and passes through (0, 0, z), so the hit point
        // always has that z.
        Plane xz = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        // For a ray parallel to the plane, Raycast sets distance to 0, so the ray's origin is
        // returned.
        xz.Raycast(ray, out distance);
        return ray.GetPoint(distance);

    }

    public static void CaptureScreenshot() {

        // increment a counter if the file already exists
        int count = 0; 

        var screenShotFolderPath = PlatformInterface.Instance().GetScreenshotFolder();
        if (!Directory.Exists(screenShotFolderPath)) {
            Directory.CreateDirectory(screenShotFolderPath);
        }

        string currentDateString = System.DateTime.Now.ToString("yyyy.MM.dd");
        string currentTimeString = System.DateTime.Now.ToString("HH_mm");
        // Shots taken in the same minute share the date and time part, so the counter, which
        // starts at _n00, tells them apart.
        var screenShotPath = screenShotFolderPath + "/shot_" + currentDateString + "_time_" + currentTimeString + "_n" + count.ToString("D2") + ".png";        
        
        // Raises the counter until the name is free, so a third shot in one minute gets _n02.
        while(File.Exists(screenShotPath)) {
            count++;
            screenShotPath = screenShotFolderPath + "/shot_" + currentDateString + "_time_" + currentTimeString + "_n" + count.ToString("D2") + ".png";
        }    

        // ScreenCapture writes the file at the end of the frame, so it is not on disk yet when
        // this method returns.
        ScreenCapture.CaptureScreenshot(screenShotPath);
        Debug.Log("CaptureScreenshot(): " + screenShotPath);
    }  

    public static bool CheckForInternetConnection() {
        WebClient client = null;
        Stream stram = null;

        try {
            client = new WebClient();
            // OpenRead blocks the calling thread. Any exception counts as no connection.
            stram = client.OpenRead("http://www.google.com");
            return true;
        }
        catch (Exception) {
            return false;
        } finally {
            if (client != null) { client.Dispose(); }
            if (stram != null) { stram.Dispose(); }
        }
    }

    // MATH HELPERS

    // a.k.a 'framerate independant damping fucntion - lerp / movement lag'
    // damper function
    public static float DampValue(float startValue, float targetValue, float lambda)
    {
        // The fraction of the gap covered each frame is 1 − e^(−lambda·dt), so the share left
        // after one second is e^(−lambda) however the frames fall. With lambda 10 and dt 0.016, 0
        // moves toward 100 by about 14.8. Lambda 0 never moves.
        return Mathf.Lerp(startValue, targetValue, 1 - Mathf.Exp(-lambda * Time.deltaTime));
    }

        // damper for vector3s
    public static Vector3 DampVector3(Vector3 startValue, Vector3 targetValue, float lambda)
    {
        // Each axis is damped separately with the same lambda. The Vector3 is a struct copy, so
        // callers must use the return value.
        startValue.x = DampValue(startValue.x, targetValue.x, lambda);
        startValue.y = DampValue(startValue.y, targetValue.y, lambda);
        startValue.z = DampValue(startValue.z, targetValue.z, lambda);

        return startValue;
    }

    public static Vector3 GetCircleSamplesPos(Vector3 center, float radius, float angle){
        Vector3 pos;
        // The angle is in degrees, from +z toward +x, at the height of center: radius 2 at 90°
        // gives center + (2, 0, 0).
        pos.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        pos.z = center.z + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        pos.y = center.y;

        return pos;
    }

    public static void DrawDashedVerticalLine(Vector3 startPos, Color lineColor, float length, float duration)
    {
        var dashSize = 0.1f; // we'll keep this risey size for now
        // Each dash and each gap is 0.1 tall. Length 1 gives 5 dashes, from 0–0.1 up to 0.8–0.9;
        // any length under 0.2 draws nothing.
        var segmentTotal = (int) (length / (dashSize * 2));
        var verticalOffset = new Vector3(0, 0.1f, 0);

        var tempPos = startPos;
        var tempPos2 = startPos + verticalOffset;
        for (int line = 0; line < segmentTotal; line++)
        {
            Debug.DrawLine(tempPos, tempPos2, lineColor, duration);
            tempPos = tempPos2 + verticalOffset;
            tempPos2 = tempPos + verticalOffset;
        }
    }

    public static void DrawLookAtDestination(Vector3 startPos, Vector3 endPos, Color color, float duration)
    {
        // The main line and the arrowhead sit at height 1 whatever the inputs' y; the dashed post
        // rises 1 unit from endPos itself.
        Debug.DrawLine(new Vector3(startPos.x, 1f, startPos.z), new Vector3(endPos.x, 1f, endPos.z), color, duration);
        
        Utilities.DrawDashedVerticalLine(endPos, color, 1f, duration);

        var tempMiddle = Vector3.Lerp(startPos, endPos, 0.6f);
        var tempMiddle2 = Vector3.Lerp(startPos, endPos, 0.4f);

        // The tip is 60% of the way to endPos and the arms run back to 40% at heights 1.2 and 0.8,
        // so the arrow points at endPos.
        Debug.DrawLine(new Vector3(tempMiddle.x, 1f, tempMiddle.z), new Vector3(tempMiddle2.x, 1.2f, tempMiddle2.z), color, duration);
        Debug.DrawLine(new Vector3(tempMiddle.x, 1f, tempMiddle.z), new Vector3(tempMiddle2.x, 0.8f, tempMiddle2.z), color, duration);
    }

    public static Vector3 GetCanvasScaledPosition(Canvas selectedCanvas, Vector3 selectedPos)
    {
        // Looks on the canvas's own object and its parents; with no scaler found, the position is
        // returned unchanged.
        CanvasScaler canvasScaler = selectedCanvas.GetComponentInParent<CanvasScaler>();
        // ui manager.ui is set
        if (canvasScaler != null)
        {
            float xRefRes = canvasScaler.referenceResolution.x;
            float yRefRes = canvasScaler.referenceResolution.y;

            // Scale horizontally for wider aspect ratios, vertically for thinner aspect ratios
            if (canvasScaler.matchWidthOrHeight == 0)
            {
                // Only a match of exactly 0 scales by width; any other value, even 0.5, scales by
                // height. With reference width 1920 and screenWidth 960, (100, 50) becomes (200,
                // 100).
                selectedPos.x = selectedPos.x * (xRefRes / AspectUtility.screenWidth);
                selectedPos.y = selectedPos.y * (xRefRes / AspectUtility.screenWidth);
            }
            else
            {
                selectedPos.x = selectedPos.x * (yRefRes / AspectUtility.screenHeight);
                selectedPos.y = selectedPos.y * (yRefRes / AspectUtility.screenHeight);
            }
        }

        return selectedPos;
    }

    public static float GetCanvasScaledPoint(Canvas selectedCanvas, float selectedPoint)
    {
        CanvasScaler canvasScaler = selectedCanvas.GetComponentInParent<CanvasScaler>();
        // ui manager.ui is set
        if (canvasScaler != null)
        {
            float xRefRes = canvasScaler.referenceResolution.x;
            float yRefRes = canvasScaler.referenceResolution.y;

            // Scale horizontally for wider aspect ratios, vertically for thinner aspect ratios
            if (canvasScaler.matchWidthOrHeight == 0)
            {
                // Same rule as GetCanvasScaledPosition for a single value: with match 0, 1920 over
                // 960 turns 10 into 20.
                selectedPoint = selectedPoint * (xRefRes / AspectUtility.screenWidth);
            }
            else
            {
                selectedPoint = selectedPoint * (yRefRes / AspectUtility.screenHeight);
            }
        }

        return selectedPoint;
    }

    #region polygon vertices intersection collision detection

    private static float TriangleAreaDoubled(Vector2 a, Vector2 b, Vector2 c)
    {
        // Twice the signed area: positive when a, b, c turn counterclockwise with y up, and 0 when
        // they are collinear; (0,0), (1,0), (0,1) gives 1.
        return (a.x - c.x) * (b.y - c.y) - (a.y - c.y) * (b.x - c.x);
    }

    private static bool SAT(Vector2 a, Vector2 b, Vector2[] points)
    {
        // Passes when no point lies strictly on the negative side of a→b; points on the line
        // itself pass.
        foreach (Vector2 point in points)
        {
            if (TriangleAreaDoubled(a, b, point) < 0)
            {
                return false;
            }
        }
        return true;
    }

    public static bool CheckShapeOverlap(Vector2[] shapeA, Vector2[] shapeB)
    {
        int i, j;
        // A separating-axis test over the edges of each shape, wrapping from the last vertex to
        // the first. With vertices listed clockwise the interior lies on the negative side of each
        // edge, so when SAT passes, the other shape is outside that edge. Touching shapes count as
        // apart. The result is exact only for convex shapes.
        int lengthA = shapeA.Length;
        int previousI;

        // Test for line segment intersect
        for (i = 0, previousI = lengthA - 1; i < lengthA; previousI = i++)
        {
            // handle each of the shape's respective points (vertices) (i.e. line segments)
            if (SAT(shapeA[previousI], shapeA[i], shapeB))
            {
                return false;
            }
        }

        // Returns true only when no edge of either shape separates the two.
        lengthA = shapeB.Length;
        // Test for line segment intersect
        for (j = 0, previousI = lengthA - 1; j < lengthA; previousI = j++)
        {
            // handle each of the shape's respective points (vertices) (i.e. line segments)
            if (SAT(shapeB[previousI], shapeB[j], shapeA))
            {
                return false;
            }
        }
        return true;
    }

    //1st Algorithm: Winding Number


    // accepts a point (pX,pY), and returns whether it is
    // indside the bounds of the region constructed by
    // the array of (x,y) po ints below 
    public static bool IsPointInPolygon4(Vector2[] points, Vector2 p)
    {
        float pX = p.x;
        float pY = p.y;

        // The first GetAngle call covers the closing edge from the last vertex back to points[0].
        int arrayLength = points.Length - 1;

        // loop through the points
        float sum = GetAngle(points[arrayLength].x, points[arrayLength].y, pX, pY, points[0].x, points[0].y);
        // The signed angles that the edges subtend at p sum to about ±2π inside and about 0
        // outside, for either winding and for concave shapes; the 1-radian threshold splits the
        // two. The center of a square gives 2π ≈ 6.28.
        for (int i = 0; i < arrayLength; i++)
        {
            sum += GetAngle(points[i].x, points[i].y, pX, pY, points[i + 1].x, points[i + 1].y);
        }

        // return the respective boolean
        return System.Math.Abs(sum) > 1;
    }

    // a header to calculate a given coordinate's dot product & angle
    public static float GetAngle(float Ax, float Ay, float Bx, float By, float Cx, float Cy)
    {
        // Get dot product of the 2 vectors
        float dotProduct = DotProduct(Ax, Ay, Bx, By, Cx, Cy);

        // Get cross product of the 2 vectors
        float crossProduct = CrossProductLength(Ax, Ay, Bx, By, Cx, Cy);

        // Calculate the angle (-180 to 180)
        float ANGLE = (float)System.Math.Atan2(crossProduct, dotProduct);

        // The angle at B from BA to BC, in radians from −π to π.
        return ANGLE;
    }

    // Example data: A=(0,5), B=(0,0), C=(0.5,0.5)

    // header to Get dot product of the 2 vectors
    private static float DotProduct(float Ax, float Ay, float Bx, float By, float Cx, float Cy)
    {
        //Get dot product of the 2 vectors (AB), (BC)
        float AB = Ax - Bx;
        float BA = Ay - By;
        float BC = Cx - Bx;
        float CB = Cy - By;
        // With the example data, A − B is (0, 5) and C − B is (0.5, 0.5), so the dot product is
        // 2.5.
        float dotProduct = AB * BC + BA * CB;

        return dotProduct;
    }

    // Get crossproduct of the 2 vectors
    public static float CrossProductLength(float Ax, float Ay, float Bx, float By, float Cx, float Cy)
    {
        float AB = Ax - Bx;
        float BA = Ay - By;
        float BC = Cx - Bx;
        float CB = Cy - By;
        // The example gives 0·0.5 − 5·0.5 = −2.5, so GetAngle returns atan2(−2.5, 2.5) = −π/4.
        float crossproduct = AB * CB - BA * BC;

        return crossproduct;
    }

    // code to handle vector3 bounds and the camera target of the current hotspot

    // closest outside point needed for the camera
    public static Vector2 closestPointOutsidePolygon(Vector2[] poly, Vector2 point)
    {
        // Projects onto an edge at the nearest vertex, whether the point is inside or outside the
        // polygon.
        return getClosestPointInSegment(closestSegment(poly, point), point);
    }

    public static Vector2 getClosestPointInSegment(Vector2[] segment, Vector2 point)
    {
        return newPointFromCollision(segment[0], segment[1], point);
    }

    public static Vector2 newPointFromCollision(Vector2 aLine, Vector2 bLine, Vector2 p)
    {
        return nearestPointOnLine(aLine.x, aLine.y, bLine.x, bLine.y, p.x, p.y);
    }

    public static Vector2 nearestPointOnLine(double ax, double ay, double bx, double by, double px, double py)
    {
        double apx = px - ax;
        double apy = py - ay;
        double abx = bx - ax;
        double aby = by - ay;

        double ab2 = abx * abx + aby * aby;
        double ap_ab = apx * abx + apy * aby;
        // t is the position of p's projection along a→b, clamped to 0–1. With a (0,0), b (4,0) and
        // p (1,3), t = 4/16 = 0.25, which gives (1, 0); with p (6,1), t = 1.5 is clamped, which
        // gives (4, 0).
        double t = ap_ab / ab2;
        if (t < 0)
        {
            t = 0;
        }
        else if (t > 1)
        {
            t = 1;
        }

        return new Vector2((float)(ax + abx * t), (float)(ay + aby * t));
    }

    public static Vector2[] closestSegment(Vector2[] points, Vector2 point)
    {
        Vector2[] r = new Vector2[2];

        int vIndex = closestPointIndex(points, point);
        r[0] = points[vIndex];
        // The neighbours wrap around the array: for 4 points and vIndex 0, (0 − 1 + 4) % 4 = 3.
        Vector2[] possibleSegments = {points[(vIndex + 1 + points.Length) % points.Length],
                                     points[(vIndex - 1 + points.Length) % points.Length]};
        double[] angles = {getAngle(new Vector2[] { point, r[0], possibleSegments[0] }),
                              getAngle(new Vector2[] { point, r[0], possibleSegments[1] })};

        // Keeps the neighbour with the smaller getAngle value; on a tie, the previous vertex wins.
        if (angles[0] < angles[1])
        {
            r[1] = possibleSegments[0];
        }
        else
        {
            r[1] = possibleSegments[1];
        }
        return r;
    }

    public static double getAngle(Vector2[] abc)
    {
        // The direction from abc[0] to abc[2] minus the direction to abc[1], in radians; the
        // result can range from −2π to 2π.
        return Mathf.Atan2(abc[2].y - abc[0].y, abc[2].x - abc[0].x) - Mathf.Atan2(abc[1].y - abc[0].y, abc[1].x - abc[0].x);
    }

    public static int closestPointIndex(Vector2[] points, Vector2 point)
    {
        int vIndex = 0;
        double minDist = double.MaxValue;
        for (int i = 0; i < points.Length; i++)
        {
            double d = distance(points[i], point);
            // Strict comparison keeps the earliest vertex on ties; an empty array returns 0.
            if (d < minDist)
            {
                vIndex = i;
                minDist = d;
            }
        }
        return vIndex;
    }

    public static double distance(Vector2 a, Vector2 b)
    {
        return Mathf.Sqrt(Mathf.Pow(Mathf.Abs(a.x - b.x), 2) + Mathf.Pow(Mathf.Abs(a.y - b.y), 2));
    }

}
#endregion
