/*
 * Builds box colliders that follow roof-lip trim along floor-plan polylines. The crown profile's
 * extents become integer LineInfos. Each polyline segment becomes a SectionInfo whose ends are
 * stretched or trimmed so neighbouring boxes meet at corners. Each section becomes a ColliderInfo
 * in a frame rotated by the segment's heading folded into 0 to 90 degrees. The infos are then
 * ordered by that angle, and each run of equal angles shares one new GameObject rotated to match,
 * holding one BoxCollider per segment. All corner geometry is worked on the XZ plane, and heights
 * come only from the crown profile.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


namespace BuildingCrafter
{
    public static class BCColliders
	{
		#region Simple Box Collider Calcs
		/// <summary>
		/// A box expressed in a frame rotated by -OffsetAngle about Y, with OffsetAngle in [0, 90),
		/// so boxes on parallel or perpendicular segments share a frame.
		/// </summary>
		private struct ColliderInfo
		{
			public Vector3 LocalCentre;
			public Vector3 Size;
			public float OffsetAngle;
		}
		/// <summary>
		/// Crown extents as integers still to be divided by Scale; InsetAmount holds the negated
		/// smallest x, so a profile that reaches inward gives a positive inward width.
		/// </summary>
		public struct LineInfos
		{
			public int InsetAmount;
			public int OutsetAmount;
			public int BottomHeight;
			public int TopHeight;
			public int Scale;
		}
		/// <summary>
		/// One polyline segment with its crown extents and the signed lengths added past its start
		/// and end.
		/// </summary>
		private struct SectionInfo
		{
			public Vector3 Start;
			public Vector3 End;
			public int BottomHeight;
			public int TopHeight;
			public int Outset;
			public int Inset;
			public int Scale;
			public float StartOffset;
			public float EndOffset;
		}

		/// <summary>
		/// Gives every line the same extents from the style's crown and returns only the objects
		/// this call creates.
		/// </summary>
		public static List<GameObject> GeneratColliderGameObjects(List<Vector3[]> lines, BuildingStyle style, bool isPlainSiding, Vector3 offset)
		{
			List<GameObject> results = new List<GameObject>(1);

			LineInfos lineInfos = GetLineInfos(style, isPlainSiding);
			List<LineInfos> lineInfosList = new List<LineInfos>(lines.Count);
			for (int i = 0, n = lines.Count; i < n; i++)
			{
				lineInfosList.Add(lineInfos);
			}

			GenerateColliderGameObjects(lines, lineInfosList, results, offset);

			return results;
		}

		/// <summary>
		/// Takes the min and max of x and y over the chosen crown profile, scales them by 1000 and
		/// rounds. Example: x in [-0.05, 0.2] and y in [0, 0.3] give Inset 50, Outset 200, Bottom
		/// 3500, Top 3800.
		/// </summary>
		public static LineInfos GetLineInfos(BuildingStyle style, bool isPlainSiding)
		{
			// Sentinels so that the first profile point sets all four bounds.
			float insetAmount = float.MaxValue;
			float outsetAmount = float.MinValue;
			float minHeight = float.MaxValue;
			float maxHeight = float.MinValue;
			if (!isPlainSiding)
			{
				for (int j = 0, n = style.FancyCrown.Length; j < n; j++)
				{
					if (style.FancyCrown[j].x < insetAmount)
						insetAmount = style.FancyCrown[j].x;
					if (style.FancyCrown[j].x > outsetAmount)
						outsetAmount = style.FancyCrown[j].x;
					if (style.FancyCrown[j].y < minHeight)
						minHeight = style.FancyCrown[j].y;
					if (style.FancyCrown[j].y > maxHeight)
						maxHeight = style.FancyCrown[j].y;
				}
			}
			else
			{
				for (int j = 0, n = style.PlainCrown.Length; j < n; j++)
				{
					if (style.PlainCrown[j].x < insetAmount)
						insetAmount = style.PlainCrown[j].x;
					if (style.PlainCrown[j].x > outsetAmount)
						outsetAmount = style.PlainCrown[j].x;
					if (style.PlainCrown[j].y < minHeight)
						minHeight = style.PlainCrown[j].y;
					if (style.PlainCrown[j].y > maxHeight)
						maxHeight = style.PlainCrown[j].y;
				}
			}

			// The 3500 is added before GetColliderInfo divides by Scale, so boxes sit 3.5 units
			// above the profile's own heights.
			return new LineInfos()
			{
				OutsetAmount = Mathf.RoundToInt(outsetAmount * 1000),
				InsetAmount = Mathf.RoundToInt(insetAmount * 1000) * -1,
				BottomHeight = 3500 + Mathf.RoundToInt(minHeight * 1000),
				TopHeight = 3500 + Mathf.RoundToInt(maxHeight * 1000),
				Scale = 1000
			};
		}

		/// <summary>
		/// Counts segments first so every array is sized once. It then builds one SectionInfo per
		/// segment, converts each to a ColliderInfo, sorts them by frame angle and appends the new
		/// objects to gameObjLists. lineInfos is read by the same index as lines, so it needs at
		/// least lines.Count entries; a line with a single point adds no segment.
		/// </summary>
		public static void GenerateColliderGameObjects(List<Vector3[]> lines, List<LineInfos> lineInfos, List<GameObject> gameObjLists, Vector3 offset)
		{
			int numberOfSegments = 0;
			for (int i = 0, n = lines.Count; i < n; i++)
			{
				numberOfSegments += lines[i].Length - 1;
			}
			SectionInfo[] sectionInfos = new SectionInfo[numberOfSegments];
			int count = 0;
			for (int i = 0, n = lines.Count; i < n; i++)
			{
				bool isLineLoop = false;
				// A line counts as a closed loop when its first and last points lie within 0.001
				// units, the last point then repeating the first.
				if ((lines[i][0] - lines[i][lines[i].Length - 1]).sqrMagnitude < 0.000001f)
					isLineLoop = true;

				int outSetAmount = lineInfos[i].OutsetAmount;
				int inSetAmount = lineInfos[i].InsetAmount;
				int bottomHeight = lineInfos[i].BottomHeight;
				int topHeight = lineInfos[i].TopHeight;
				int scale = lineInfos[i].Scale;
				for (int j = 0, m = lines[i].Length - 1; j < m; j++)
				{
					Vector3 startLineBefore = new Vector3();
					Vector3 start = lines[i][j];
					Vector3 end = lines[i][j + 1];
					Vector3 endLineAfter = new Vector3();
					if (j > 0)
					{
						startLineBefore = lines[i][j - 1];
					}
					else if (isLineLoop && j == 0)
					{
						// In a loop the point before the first is the second to last, because the
						// last point duplicates the first.
						startLineBefore = lines[i][lines[i].Length - 2];
					}
					if (j + 1 < m)
					{
						endLineAfter = lines[i][j + 2];
					}
					else if (isLineLoop)
						endLineAfter = lines[i][1];
					float startAmount = 0;
					float endAmount = 0;
					// Inner joints, and a loop's first joint, get a start extension measured
					// against the previous segment.
					if (j > 0 || (isLineLoop && j == 0))
						startAmount = StartExtendAmount(startLineBefore, start, end, outSetAmount, inSetAmount, outSetAmount, inSetAmount, scale);
					if (j < m - 1 || (isLineLoop && j == m - 1))
						endAmount = EndExtendAmount(start, end, endLineAfter, outSetAmount, inSetAmount, outSetAmount, inSetAmount, scale);
					// Open line ends get no extension, so the boxes stop exactly at the endpoints;
					// j equal to Length - 2 is the last segment.
					if (j == 0 && !isLineLoop)
						startAmount = 0;
					if (j == lines[i].Length - 2 && !isLineLoop)
						endAmount = 0;

					sectionInfos[count++] = new SectionInfo()
					{
						Start = start,
						End = end,
						BottomHeight = bottomHeight,
						TopHeight = topHeight,
						Inset = inSetAmount,
						Outset = outSetAmount,
						Scale = scale,
						StartOffset = startAmount,
						EndOffset = endAmount
					};
				}
			}
			ColliderInfo[] colliderInfos = new ColliderInfo[numberOfSegments];
			ColliderInfo[] sortedInfos = new ColliderInfo[numberOfSegments];
			for (int i = 0, n = sectionInfos.Length; i < n; i++)
			{
				colliderInfos[i] = GetColliderInfo(sectionInfos[i].Start, sectionInfos[i].End, sectionInfos[i].BottomHeight, sectionInfos[i].TopHeight, sectionInfos[i].Outset, sectionInfos[i].Inset, sectionInfos[i].StartOffset, sectionInfos[i].EndOffset, sectionInfos[i].Scale);
			}
			// SortByAngle rounds the angles inside colliderInfos and fills sortedInfos, which
			// GenerateFromList then reads in order.
			SortByAngle(ref colliderInfos, ref sortedInfos);
			GenerateFromList(ref sortedInfos, gameObjLists, offset);

		}

		/// <summary>
		/// Works out how far the segment from middle to end must reach past middle so its box meets
		/// the previous segment's box. Each segment gets an outer edge shifted by the outset along
		/// cross(direction, up) and an inner edge shifted back by the inset. The clockwise turn
		/// angle picks which pair of edges to intersect. The result is the distance from the
		/// current segment's edge point at middle to the crossing, and it is negative when the
		/// crossing falls back toward end, which shortens the box.
		/// </summary>
		private static float StartExtendAmount(Vector3 start, Vector3 middle, Vector3 end, int startOutsetAmount, int startInsetAmount, int endOutsetAmount, int endInsetAmount, int scale)
		{
			start.y = middle.y = end.y = 0;
			// Only an exactly straight joint returns early; nearly straight joints go on to the
			// intersection.
			if (AreLinesCollinear(start, middle, middle, end))
			{
				return 0;
			}

			float angle = FindAngleDegree(start, middle, end); //can be more than 180, so Mider/End combo

			Vector3 dir1 = Vector3.Cross((middle - start).normalized, new Vector3(0, 1, 0));
			Vector3 dir2 = Vector3.Cross((end - middle).normalized, new Vector3(0, 1, 0));

			// p1 to p4 are the previous segment's outer and inner edges and p5 to p8 the current
			// segment's; each edge is given far point first, then the point at middle.
			Vector3 p1 = start + (dir1 * startOutsetAmount / scale);
			Vector3 p2 = middle + (dir1 * startOutsetAmount / scale);
			Vector3 p3 = start - (dir1 * startInsetAmount / scale);
			Vector3 p4 = middle - (dir1 * startInsetAmount / scale);
			Vector3 p5 = end + (dir2 * endOutsetAmount / scale);
			Vector3 p6 = middle + (dir2 * endOutsetAmount / scale);
			Vector3 p7 = end - (dir2 * endInsetAmount / scale);
			Vector3 p8 = middle - (dir2 * endInsetAmount / scale);
			float startAmount = 0;
			if (angle > 270)
			{
				Vector3 intersection;

				GetIntersectionOfTwoLines(p7, p8, p1, p2, out intersection);
				startAmount = (intersection - p8).magnitude * FindMod(intersection, p8, p7);
			}
			else if (angle > 180)
			{
				Vector3 intersection;
				GetIntersectionOfTwoLines(p1, p2, p5, p6, out intersection);
				startAmount = (intersection - p6).magnitude * FindMod(intersection, p6, p5);
			}
			else if (angle > 90)
			{
				Vector3 intersection;
				GetIntersectionOfTwoLines(p3, p4, p7, p8, out intersection);
				startAmount = (intersection - p8).magnitude * FindMod(intersection, p8, p7);
			}
			else
			{
				Vector3 intersection;
				GetIntersectionOfTwoLines(p5, p6, p3, p4, out intersection);
				startAmount = (intersection - p6).magnitude * FindMod(intersection, p6, p5);
			}

			return startAmount;
		}

		/// <summary>
		/// Mirror of StartExtendAmount, called with the current segment as start to middle and the
		/// next point as end. It measures along edges p1 to p4 from their points at middle and is
		/// positive when the crossing lies past middle, away from start.
		/// </summary>
		private static float EndExtendAmount(Vector3 start, Vector3 middle, Vector3 end, int startOutsetAmount, int startInsetAmount, int endOutsetAmount, int endInsetAmount, int scale)
		{
			scale = 1000;
			start.y = middle.y = end.y = 0;
			if (AreLinesCollinear(start, middle, middle, end))
			{
				return 0;
			}

			float angle = FindAngleDegree(start, middle, end); //can be more than 180, so Mider/End combo

			Vector3 dir1 = Vector3.Cross((middle - start).normalized, new Vector3(0, 1, 0));
			Vector3 dir2 = Vector3.Cross((end - middle).normalized, new Vector3(0, 1, 0));

			Vector3 p1 = start + (dir1 * startOutsetAmount / scale);
			Vector3 p2 = middle + (dir1 * startOutsetAmount / scale);
			Vector3 p3 = start - (dir1 * startInsetAmount / scale);
			Vector3 p4 = middle - (dir1 * startInsetAmount / scale);
			Vector3 p5 = end + (dir2 * endOutsetAmount / scale);
			Vector3 p6 = middle + (dir2 * endOutsetAmount / scale);
			Vector3 p7 = end - (dir2 * endInsetAmount / scale);
			Vector3 p8 = middle - (dir2 * endInsetAmount / scale);
			float endAmount = 0;
			if (angle > 270)
			{
				Vector3 intersection;

				GetIntersectionOfTwoLines(p3, p4, p5, p6, out intersection);
				endAmount = (intersection - p4).magnitude * FindMod(intersection, p4, p3);
			}
			else if (angle > 180)
			{
				Vector3 intersection;
				GetIntersectionOfTwoLines(p1, p2, p5, p6, out intersection);
				endAmount = (intersection - p2).magnitude * FindMod(intersection, p2, p1);
			}
			else if (angle > 90)
			{
				Vector3 intersection;
				GetIntersectionOfTwoLines(p3, p4, p7, p8, out intersection);
				endAmount = (intersection - p4).magnitude * FindMod(intersection, p4, p3);
			}
			else
			{
				Vector3 intersection;
				GetIntersectionOfTwoLines(p1, p2, p7, p8, out intersection);
				endAmount = (intersection - p2).magnitude * FindMod(intersection, p2, p1);
			}

			return endAmount;
		}

		private static bool AreLinesCollinear(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
		{
			p1.y = p2.y = p3.y = p4.y = 0;
			float angle = Vector3.Angle(p2 - p1, p4 - p2);
			if (angle == 180 || angle == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the angle from middle→fromPoint to middle→angleTest on the XZ plane, in [0,
		/// 360). B is rotated by A's heading so that A lies on +x, and atan2 of the rotated B gives
		/// the x-toward-z turn, which is replaced by 360 minus itself unless isCounterClockwise.
		/// Example: A = +x and B = +z give atan2 = 90, so the result is 270; B = -z gives 90.
		/// </summary>
		private static float FindAngleDegree(Vector3 fromPoint, Vector3 middle, Vector3 angleTest, bool isCounterClockwise = false)
		{
			Vector3 A = fromPoint - middle;
			Vector3 B = angleTest - middle;

			A.y = B.y = 0;

			float fullTurn = 2 * Mathf.PI;

			Vector3 rotatedB = Quaternion.AngleAxis(Mathf.Atan2(A.z, A.x) * Mathf.Rad2Deg, new Vector3(0, 1, 0)) * new Vector3(B.x, 0, B.z);

			float angleRadians = Mathf.Atan2(rotatedB.z, rotatedB.x);

			if (angleRadians < 0)
				angleRadians = fullTurn + angleRadians;

			if (!isCounterClockwise)
				angleRadians = fullTurn - angleRadians;

			// A full turn wraps to 0, so two matching directions give 0 rather than 360.
			if (angleRadians >= fullTurn)
				angleRadians = 0;
			return angleRadians * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Returns +1 when intersect lies past middle in the direction start→middle, or exactly at
		/// middle, and -1 otherwise, giving the extension its sign.
		/// </summary>
		private static int FindMod(Vector3 intersect, Vector3 middle, Vector3 start)
		{
			if (Vector3.Dot(intersect - middle, middle - start) < 0)
				return -1;
			return 1;
		}

		/// <summary>
		/// Callers use only the infinite-line crossing and ignore the returned segment flag.
		/// </summary>
		private static bool GetIntersectionOfTwoLines(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, out Vector3 intersection)
		{
			bool lineIntercept, segmentIntercept;
			Vector3 close1, close2;
			FindIntersectionOfTwoLinesXZ(p1, p2, p3, p4, out lineIntercept, out segmentIntercept, out intersection, out close1, out close2);
			return segmentIntercept;
		}


		/// <summary>
		///  Finds where the line through p1 and p2 crosses the line through p3 and p4 on the XZ plane.
		/// </summary>
		private static void FindIntersectionOfTwoLinesXZ(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4,
			out bool lines_intersect, out bool segments_intersect,
			out Vector3 intersection,
			out Vector3 close_p1, out Vector3 close_p2)
		{
			// The solve uses only x and z; the crossing takes the average height of the four
			// points.
			float averageY = (p1.y + p2.y + p3.y + p4.y) / 4; //average the four points 
			float dx12 = p2.x - p1.x;
			float dz12 = p2.z - p1.z;
			float dx34 = p4.x - p3.x;
			float dz34 = p4.z - p3.z;
			// Parametric solve in which t1 places the crossing on p1→p2 and t2 on p3→p4. Example:
			// p1 (0,0,0), p2 (2,0,0), p3 (1,0,-1), p4 (1,0,1) give denominator -4, t1 = t2 = 0.5
			// and intersection (1, y, 0).
			float denominator = dz12 * dx34 - dx12 * dz34;
			float t1 = ((p1.x - p3.x) * dz34 + (p3.z - p1.z) * dx34) / denominator;
			// Parallel, distinct lines make the denominator 0 and t1 infinite, so every output
			// point becomes NaN.
			if (float.IsInfinity(t1))
			{
				lines_intersect = false;
				segments_intersect = false;
				intersection = new UnityEngine.Vector3(float.NaN, float.NaN, float.NaN);
				close_p1 = new UnityEngine.Vector3(float.NaN, float.NaN, float.NaN);
				close_p2 = new UnityEngine.Vector3(float.NaN, float.NaN, float.NaN);
				return;
			}
			lines_intersect = true;
			float t2 = ((p3.x - p1.x) * dz12 + (p1.z - p3.z) * dx12) / -denominator;

			intersection = new UnityEngine.Vector3(p1.x + dx12 * t1, averageY, p1.z + dz12 * t1);

			segments_intersect = ((t1 >= 0) && (t1 <= 1) && (t2 >= 0) && (t2 <= 1));

			// Clamping t1 and t2 to [0, 1] pins the close points to each segment's span.
			if (t1 < 0)
			{
				t1 = 0;
			}
			else if (t1 > 1)
			{
				t1 = 1;
			}

			if (t2 < 0)
			{
				t2 = 0;
			}
			else if (t2 > 1)
			{
				t2 = 1;
			}

			close_p1 = new UnityEngine.Vector3(p1.x + dx12 * t1, averageY, p1.z + dz12 * t1);
			close_p2 = new UnityEngine.Vector3(p3.x + dx34 * t2, averageY, p3.z + dz34 * t2);
		}

		/// <summary>
		/// Turns a segment into a box. The box is crown width across, crown height tall and segment
		/// length long. It sits in a frame turned by the segment's heading folded into [0, 90),
		/// where the segment lies along z or x, and it is then stretched by the two end offsets.
		/// </summary>
		private static ColliderInfo GetColliderInfo(Vector3 start, Vector3 end, int bottomHeight, int topHeight, int startOutsetAmount, int startInsetAmount, float startOffset, float endOffset, int scale)
		{
			Vector3 start1 = start;
			Vector3 end1 = end;
			start1.y = 0;
			end1.y = 0;
			// Heading of the segment: the clockwise angle from end→start to +z, in [0, 360).
			float angle = FindAngleDegree(start1, end1, end1 + new Vector3(0, 0, 1));

			float angleTest = angle;
			// Folding maps, for example, 135 to 45, so the frame differs from the segment's
			// direction by a multiple of 90 degrees.
			if (angleTest >= 90 && angleTest < 180)
				angle = angle - 90;
			if (angleTest >= 180 && angleTest < 270)
				angle = angle - 180;
			if (angleTest >= 270 && angleTest < 360)
				angle = angle - 270;

			Vector3 localCentre = new Vector3(0, 0, 0);
			Vector3 size = new Vector3(0, 0, 0);
			Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.Euler(0f, angle * -1f, 0f), Vector3.one);
			Vector3 roofStart = TransformToLocal(start1, matrix);
			Vector3 roofEnd = TransformToLocal(end1, matrix);

			// Example: outset 200, inset 50 and scale 1000 give width 0.25 and frameWidth 0.075,
			// the sideways shift of the box centre off the line. Heights 3500 and 3800 give a
			// height of 0.3 centred at 3.65.
			float widthSize = ((float)startOutsetAmount + startInsetAmount) / scale;
			float frameWidth = ((float)startOutsetAmount / scale) / 2 - ((float)startInsetAmount / scale) / 2;
			float heightSize = (float)topHeight - bottomHeight;
			float heightPos = ((float)topHeight + bottomHeight) / 2;
			heightSize = heightSize / scale;
			heightPos = heightPos / scale;

			// Headings over 180 run the other way along the frame axis, so the sideways shift
			// flips.
			if (angleTest > 180)
			{
				frameWidth = frameWidth * -1;
			}

			localCentre = (roofStart + roofEnd) / 2 + new Vector3(frameWidth, heightPos, 0);
			float width = widthSize;
			float height = heightSize;
			Vector3 depth1 = (start1 - end1);
			size = new Vector3(width, height, depth1.magnitude);
			// For headings in [90, 180) and [270, 360) the rotated segment lies along x, so length
			// goes to x while width and shift go to z.
			if ((angleTest >= 90 && angleTest < 180) || (angleTest >= 270 && angleTest < 360))
			{
				localCentre = (roofStart + roofEnd) / 2 + new Vector3(0, heightPos, frameWidth);
				depth1 = (start1 - end1);
				size = new Vector3(depth1.magnitude, heightSize, widthSize);
			}

			//adust for section lengths
			if (angleTest < 90)
			{
				size = size + new Vector3(0, 0, startOffset);
				localCentre = localCentre + new Vector3(0, 0, startOffset / 2);
				size = size + new Vector3(0, 0, endOffset);
				localCentre = localCentre - new Vector3(0, 0, endOffset / 2);
			}
			else if (angleTest >= 90 && angleTest < 180)
			{
				size = size + new Vector3(startOffset, 0, 0);
				localCentre = localCentre - new Vector3(startOffset / 2, 0, 0);
				size = size + new Vector3(endOffset, 0, 0);
				localCentre = localCentre + new Vector3(endOffset / 2, 0, 0);
			}
			else if (angleTest >= 180 && angleTest < 270)
			{
				size = size + new Vector3(0, 0, startOffset);
				localCentre = localCentre - new Vector3(0, 0, startOffset / 2);
				size = size + new Vector3(0, 0, endOffset);
				localCentre = localCentre + new Vector3(0, 0, endOffset / 2);
			}
			else if (angleTest >= 270 && angleTest < 360)
			{
				size = size + new Vector3(startOffset, 0, 0);
				localCentre = localCentre + new Vector3(startOffset / 2, 0, 0);
				size = size + new Vector3(endOffset, 0, 0);
				localCentre = localCentre - new Vector3(endOffset / 2, 0, 0);
			}


			return new ColliderInfo()
			{
				LocalCentre = localCentre,
				Size = size,
				OffsetAngle = angle
			};
		}

		/// <summary>
		/// Maps a world point into the matrix's frame through its inverse; here the matrix is a
		/// pure Y rotation.
		/// </summary>
		public static Vector3 TransformToLocal(Vector3 worldPoint, Matrix4x4 matrix)
		{
			return matrix.inverse * worldPoint;
		}

		/// <summary>
		/// Fills output with input ordered by ascending OffsetAngle, keeping input order among
		/// equal angles, and does nothing when the two arrays differ in length.
		/// </summary>
		private static void SortByAngle(ref ColliderInfo[] input, ref ColliderInfo[] output)
		{
			if (input.Length != output.Length)
				return;
			for (int i = 0, n = input.Length; i < n; i++)
			{
				// Rounding to 4 decimals in place lets angles that differ only by float noise
				// group as equal. Example: 30.00001, 10 and 30.00004 become 30, 10 and 30 and are
				// output as 10, 30, 30.
				input[i].OffsetAngle = (float)Math.Round(input[i].OffsetAngle, 4);
			}
			float minVal = float.MaxValue;
			for (int i = 0, n = input.Length; i < n; i++)
			{
				if (input[i].OffsetAngle < minVal)
				{
					minVal = input[i].OffsetAngle;
				}
			}
			float maxVal = -1;
			int outCount = 0;
			int counter = 0;
			int max = input.Length;
			// Each pass copies every entry equal to minVal and then finds the next larger distinct
			// angle; counter limits this to 1000 passes.
			while (counter < 1000 && outCount < max)
			{
				counter++;
				for (int i = 0, n = input.Length; i < n; i++)
				{
					if (input[i].OffsetAngle == minVal)
					{
						output[outCount++] = input[i];
					}
				}
				if (outCount == max)
					break;
				maxVal = minVal;
				minVal = float.MaxValue;
				for (int i = 0, n = input.Length; i < n; i++)
				{
					if (input[i].OffsetAngle > maxVal && input[i].OffsetAngle < minVal)
					{
						minVal = input[i].OffsetAngle;
					}
				}
			}
		}

		/// <summary>
		/// Because the input is sorted, each run of equal angles gets one new object turned by
		/// -OffsetAngle about Y, the same rotation GetColliderInfo used, so the box centres land
		/// back on their segments.
		/// </summary>
		private static void GenerateFromList(ref ColliderInfo[] sortedInput, List<GameObject> gameObjects, Vector3 offset)
		{
			// Only the horizontal part of offset is subtracted from each centre, turned into the
			// object's frame, leaving the computed heights unchanged.
			offset.y = 0;
			// float.MinValue never matches a real angle here, so the first entry always starts an
			// object.
			float angle = float.MinValue;
			GameObject newObj = null;
			for (int i = 0, n = sortedInput.Length; i < n; i++)
			{
				if (sortedInput[i].OffsetAngle != angle)
				{
					newObj = BCMesh.GenerateEmptyGameObject("Create Collider", true, false);
					newObj.name = "Roof Lip Collider";
					gameObjects.Add(newObj);
					newObj.transform.eulerAngles = new Vector3(0, sortedInput[i].OffsetAngle * -1, 0);
					angle = sortedInput[i].OffsetAngle;
				}
				BoxCollider newComp = newObj.AddComponent<BoxCollider>();
				newComp.center = sortedInput[i].LocalCentre - Quaternion.Euler(0, sortedInput[i].OffsetAngle, 0) * offset;
				newComp.size = sortedInput[i].Size;
			}
		}

		#endregion Simple Box Collider Calcs

	}
}
