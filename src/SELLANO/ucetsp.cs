/*
 * Orders the mask-selected points of each database line into a short visiting sequence and records
 * that order in an index channel. Routes between points bend around the cultural-mask polygons.
 * Run shows the dialog, or syncs the INI when not interactive, and Execute then drives the steps.
 * Those steps copy the user's mask into a temporary channel, mask out dummy coordinates and
 * polygon interiors, optionally take picked start and end points, and solve each line in
 * TravelingSalesmanProblem. The per-line routes kept in lineXPath and lineYPath feed
 * DrawShortestPath and are disposed with the form. FinalizeMask must run afterwards to copy the
 * mask back and delete the temporary channels.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Ixritra.GX.Controls;
using Ixritra.GX.Controls.Helpers;
using Ixritra.Desktop.GXNet;
using Ixritra.PS.GXNet;
using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
	/// <summary>
	/// Holds both the dialog and all processing. The mask channel names and picked points are
	/// fields because Execute, the mask helpers and GetStartEndPoints each read and change them
	/// between calls.
	/// </summary>
	public class ucetsp : BaseForm
	{
		public ucetsp()
		{
			InitializeComponent();
		}

		public ucetsp(int iGeo)  : base(iGeo)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Filled by CSYS.iGetTimer at the start of Run and again near the end of Execute, then
		/// passed to the QC report header in AddToReport.
		/// </summary>
		protected double rStartTime;
		protected double rElapsedTime;

		private System.ComponentModel.IContainer components;
		private Ixritra.GX.Controls.PanelControl m_panelButtons;
		private Ixritra.GX.Controls.ButtonControl m_btnOK;
		private Ixritra.GX.Controls.ButtonControl m_btnCancel;
		private Ixritra.GX.Controls.LabelControl lblDatabase;
		private Ixritra.GX.Controls.FileEditControl fedDatabase;
		private Ixritra.GX.Controls.ComboBoxControl cmbLinesToProcess;
		private Ixritra.GX.Controls.ComboBoxControl cmbMaskChannel;
		private Ixritra.GX.Controls.FileEditControl fedCultMask;
		private Ixritra.GX.Controls.EditStringControl editOutputChannel;
		private Ixritra.GX.Controls.FileEditControl fedOutputFile;
		private Ixritra.GX.Controls.FileEditControl fedMap;
		private Ixritra.GX.Controls.CheckBoxControl chbSort;
		private Ixritra.GX.Controls.CheckBoxControl chbStartAndEndPoints;
		private Ixritra.GX.Controls.LabelControl lblLinesToProcess;
		private Ixritra.GX.Controls.LabelControl lblMaskChannel;
		private Ixritra.GX.Controls.LabelControl lblCultMask;
		private Ixritra.GX.Controls.LabelControl lblOutputChannel;
		private Ixritra.GX.Controls.LabelControl lblOutputFile;
		private Ixritra.GX.Controls.LabelControl lblMap;
		private Ixritra.GX.Controls.INI ini;

		/// <summary>
		/// Name of the working channel that InitMaskChannel creates and FinalizeMask deletes; once
		/// set up, sMaskChannel holds this name.
		/// </summary>
		protected string sTempMaskChannel = "Temp_Mask_Channel";
		/// <summary>
		/// Backup of the working mask taken before polymask in MaskDummyCultMask; Execute copies it
		/// back over the working mask after the solve and deletes it.
		/// </summary>
		protected string sMaskChannelSaved = "Orig_Mask_Channel";
		/// <summary>
		/// Channel that every mask step reads and writes. It starts as the combo box choice, is
		/// switched to the temporary channel by InitMaskChannel, and is set back to the user's
		/// channel by FinalizeMask.
		/// </summary>
		protected string sMaskChannel = "";
		/// <summary>
		/// User's chosen mask channel while the temporary copy is in use; null or empty when none
		/// was chosen, which makes FinalizeMask skip the copy back.
		/// </summary>
		protected string sMaskChannelOriginal;
		/// <summary>
		/// Index -1 makes both points special nodes, so they receive no number in the output
		/// channel; coordinates come from the INI or from the map pick.
		/// </summary>
		protected TSPNode coordStart = new TSPNode(0.0, 0.0, -1);
		protected TSPNode coordEnd = new TSPNode(0.0, 0.0, -1);
		/// <summary>
		/// Whether a start or end point is in force. TravelingSalesmanProblem adds the extra nodes
		/// only when these are set, and Execute stores them back to the INI.
		/// </summary>
		protected bool bStartPt;
		protected bool bEndPt;

		/// <summary>
		/// Per-line route polylines keyed by line name, filled by TravelingSalesmanProblem and
		/// drawn by DrawShortestPath; the form owns these CVVs and disposes them in Dispose.
		/// </summary>
		protected Dictionary<string, CVV> lineXPath = new Dictionary<string, CVV>();
		protected Dictionary<string, CVV> lineYPath = new Dictionary<string, CVV>();

		/// <summary>
		/// Point in the distance table. OriginalIndex is the point's position within its line, or
		/// -1 for the start, end and dummy helper nodes, which is what Special reports.
		/// </summary>
		protected class TSPNode
		{
			public TSPNode(double x, double y, int originalIndex)
			{
				this.x = x;
				this.y = y;
				this.origIdx = originalIndex;
			}

			double x, y;
			public double X
			{
				get { return x; }
				set { x = value; }
			}

			public double Y
			{
				get { return y; }
				set { y = value; }
			}

			int origIdx = -1;
			public int OriginalIndex
			{
				get { return origIdx; }
			}

			public bool Special
			{
				get { return origIdx == -1; }
			}

			/// <summary>
			/// Returns a code, not a length. It gives -1 when a special node meets the node sitting
			/// at (-1e32, -1e32), -2 when both are special or either lies at that position, and 1
			/// when a real route must be computed. With helper nodes D (dummy), S and E this makes
			/// D–S and D–E code -1, S–E code -2, D to any masked point -2, and S or E to a masked
			/// point 1.
			/// </summary>
			public int Distance(TSPNode rhs)
			{
				if ((this.Special && rhs.X == -1e32 && rhs.Y == -1e32) ||
					(rhs.Special && this.X == -1e32 && this.Y == -1e32))
					return -1;
				if (this.Special && rhs.Special)
					return -2;
				if ((this.X == -1e32 && this.Y == -1e32) ||
					(rhs.X == -1e32 && rhs.Y == -1e32))
					return -2;

				return 1;
			}
		}

		/// <summary>
		/// Route between two nodes. X and Y hold its polyline running from Node2 to Node1, and
		/// Distance is its length or the -1/-2 code from TSPNode.Distance, in which case X and Y
		/// stay null.
		/// </summary>
		protected class TSPEdge
		{
			TSPNode n1, n2;

			double distance = -0.0;

			double[] pathX, pathY;

			public TSPEdge(TSPNode n1, TSPNode n2, PolyGraph graph)
			{
				this.n1 = n1;
				this.n2 = n2;
				// Reference equality: an edge from a node to itself keeps distance 0 and no path.
				if (this.n1 != this.n2)
					this.ComputeDistance(graph);
			}

			public TSPNode Node1
			{
				get { return n1; }
			}

			public TSPNode Node2
			{
				get { return n2; }
			}

			public double Distance
			{
				get { return distance; }
			}

			public double[] X
			{
				get { return pathX; }
			}

			public double[] Y
			{
				get { return pathY; }
			}

			private void ComputeDistance(PolyGraph graph)
			{
				int dstMethod = n1.Distance(n2);
				if (dstMethod == -2)
				{
					distance = -2.0;
					return;
				}
				if (dstMethod == -1)
				{
					distance = -1.0;
					return;
				}

				// A segment clear of the mask is the whole route: a two-point polyline stored end
				// node first, the same direction the search below produces.
				if (!graph.CrossesPoly(n1.X, n1.Y, n2.X, n2.Y))
				{
					pathX = new double[2];
					pathY = new double[2];
					pathX[1] = n1.X;
					pathY[1] = n1.Y;
					pathX[0] = n2.X;
					pathY[0] = n2.Y;
					distance = PolyGraph.StraightLineDst(pathX[0], pathY[0], pathX[1], pathY[1]);
					return;
				}

				// Otherwise an A* search runs over the mask vertices, where node 0 is n1 and node
				// 1 is n2 in PolyGraphSearch numbering.
				PolyGraphSearch search = new PolyGraphSearch(n1.X, n1.Y, n2.X, n2.Y, graph);

				// Dijkstra
				List<int> settledNodes = new List<int>(), openNodes = new List<int>();
				// parentOfDct maps each reached node to the node it was reached from.
				// distanceToNodeFromStream is the best known length from node 0, and
				// distanceFromNodeToEstuary adds the straight-line distance to node 1 as the
				// estimate used to pick the next node.
				Dictionary<int, int> parentOfDct = new Dictionary<int,int>();
				Dictionary<int, double> distanceToNodeFromStream = new Dictionary<int,double>();
				Dictionary<int, double> distanceFromNodeToEstuary = new Dictionary<int, double>();

				openNodes.Add(0);
				distanceToNodeFromStream[0] = 0.0;
				// Node 0's estimate is the whole straight-line gap, since its known cost is zero.
				distanceFromNodeToEstuary[0] = distanceToNodeFromStream[0] + PolyGraph.StraightLineDst(this.n1.X, this.n1.Y, this.n2.X, this.n2.Y);

				while (openNodes.Count > 0)
				{
					// Choose the open node with the smallest estimate; keys that are no longer
					// open are passed over.
					int current = 0;
					double bestDistance = -1.0;
					foreach (int key in distanceFromNodeToEstuary.Keys)
						if ((-1.0 == bestDistance) || (distanceFromNodeToEstuary[key] < bestDistance))
							if (-1 != openNodes.FindIndex(x => x == key))
							{
								current = key;
								bestDistance = distanceFromNodeToEstuary[key];
							}

					// Reaching node 1 ends the search. The parent chain is walked from node 1 back
					// to node 0, so the arrays run from n2 to n1.
					if (1 == current)
					{
						List<int> pathNodes = new List<int>();
						pathNodes.Add(current);
						while (parentOfDct.ContainsKey(current))
						{
							pathNodes.Add(parentOfDct[current]);
							current = parentOfDct[current];
						}

						pathX = new double[pathNodes.Count];
						pathY = new double[pathNodes.Count];
						int i;
						for (i = 0; i < pathNodes.Count; i++)
						{
							pathX[i] = search.X(pathNodes[i]);
							pathY[i] = search.Y(pathNodes[i]);
						}

						// The route length accumulates into the field, which starts at zero.
						for (i = 1; i < pathX.Length; i++)
							distance += PolyGraph.StraightLineDst(pathX[i - 1], pathY[i - 1], pathX[i], pathY[i]);

						return;
					}

					// Move current from open to settled so it is never expanded again.
					openNodes.RemoveAll(x => x == current);
					settledNodes.Add(current);

					for (int i = 0; i < search.NodeCount; i++)
					{
						if (-1 != settledNodes.FindIndex(x => x == i))
							continue;

						// -1e32 marks a pair with no usable edge in PolyGraphSearch.Dst.
						double currDistance = search.Dst(current, i);
						if (currDistance == -1e32)
							continue;

						double distance = distanceToNodeFromStream[current] + currDistance;

						if ((-1 == openNodes.FindIndex(x => x == i)) || (distance < distanceToNodeFromStream[i]))
						{
							// This node is either unexplored, or a path through the current node to this node
							// is shorter than this node's best distance
							parentOfDct[i] = current;
							distanceToNodeFromStream[i] = distance;
							// Estimate is known cost plus straight-line distance from node i to
							// node 1. It never exceeds the true remaining length, since any route
							// is at least the straight distance.
							distanceFromNodeToEstuary[i] = distanceToNodeFromStream[i] +
								PolyGraph.StraightLineDst(search.X(i), search.Y(i), search.X(1), search.Y(1));
							if (-1 == openNodes.FindIndex(x => x == i))
							{
								openNodes.Add(i);
							}
						}
					}
				}

				// The open set ran out without reaching node 1; TravelingSalesmanProblem catches
				// this and reports failure.
				throw new ApplicationException(String.Format(
					"A path from ({0},{1}) to ({2},{3}) could not be found", n1.X, n1.Y, n2.X, n2.Y));
			}
		}

		/// <summary>
		/// Visibility graph of the cultural-mask polygons. Every vertex of every polygon is a node,
		/// joined to each other vertex it can reach without crossing the mask, and to its
		/// neighbours along each polygon side.
		/// </summary>
		protected class PolyGraph
		{
			private CPLY ply;
			/// <summary>
			/// All polygon vertices in one flat list. polyLens gives how many belong to each
			/// polygon in order, so polygon k starts at the sum of the lengths before it.
			/// </summary>
			private double[] allX, allY;
			private int[] polyLens;
			/// <summary>
			/// Bounding box from CPLY.Extent, read by CrossesPoly as min X, min Y, max X, max Y;
			/// set to -1e32 when there are no polygons.
			/// </summary>
			private double[] plyExtents;
			public double[] X { get { return allX; } }
			public double[] Y { get { return allY; } }

			// key=node # (zero-based) vertex=destination node #
			private Dictionary<int, Dictionary<int, double>> _validEdges = new Dictionary<int,Dictionary<int,double>>();
			private PolyGraph()
			{
			}

			/// <summary>
			/// Building the graph is quadratic in the vertex count and calls CrossesPoly for each
			/// pair that is not a polygon side. TravelingSalesmanProblem builds one graph and
			/// shares it across all lines and edges.
			/// </summary>
			public static PolyGraph Create(CPLY ply)
			{
				PolyGraph rtn = new PolyGraph();
				rtn.ply = ply;
				rtn.plyExtents = new double[4];
				// With no polygons the extents are filled with -1e32 instead of asking the empty
				// CPLY.
				if (ply.iNumPoly() <= 0)
					rtn.plyExtents[0] = rtn.plyExtents[1] = rtn.plyExtents[2] = rtn.plyExtents[3] = -1e32;
				else
					ply.Extent(ref rtn.plyExtents[0], ref rtn.plyExtents[1], ref rtn.plyExtents[2], ref rtn.plyExtents[3]);
				rtn.ComputeGraph();
				return rtn;
			}

			private void ComputeGraph()
			{
				using (CVV cvvX = CVV.Create(1, 0))
				{
					using (CVV cvvY = CVV.Create(1, 0))
					{
						List<double> allX = new List<double>();
						List<double> allY = new List<double>();
						List<int> polyLens = new List<int>();

						for (int polyIdx = 0; polyIdx < ply.iNumPoly(); polyIdx++)
						{
							int segments = 0;
							// GetPolygonEx refills the same two CVVs for each polygon, so their
							// lengths give that polygon's vertex count.
							ply.GetPolygonEx(cvvX, cvvY, polyIdx, ref segments);
							for (int i = 0; i < cvvX.iLength(); i++)
								allX.Add(cvvX.rGetReal(i));
							for (int i = 0; i < cvvY.iLength(); i++)
								allY.Add(cvvY.rGetReal(i));
							polyLens.Add(cvvX.iLength());
						}

						this.allX = allX.ToArray();
						this.allY = allY.ToArray();
						this.polyLens = polyLens.ToArray();
					}
				}

				// Every row gets a dictionary, even the last one, which has no columns.
				for (int row = 0; row < this.allX.Length; row++)
				{
					this._validEdges[row] = new Dictionary<int, double>();
					// We always assume that the mask is doubly-linked, so we don't compute during the
					// iteration when the col is less than the row
					for (int col = row + 1; col < this.allX.Length; col++)
					{
						bool polygonSide = false;
						// Loop through our poly lens to find out what polygon this node is actually in
						int offset = 0;
						int plyIdx = 0;
						// Walk the cumulative lengths to find the polygon holding row. Example:
						// lengths 4 and 3 put rows 0–3 in polygon 0 and rows 4–6 in polygon 1 with
						// offset 4.
						while (offset + this.polyLens[plyIdx] <= row)
							offset += this.polyLens[plyIdx++];
						// If both the start and end nodes are in the same polygon, check to see if
						// this edge is one of the polygon's sides
						if (col >= offset && col < offset + this.polyLens[plyIdx])
						{
							// Since col > row, only col - row == 1 (consecutive vertices) or col -
							// row + 1 == length (last vertex closing back to the first) can match.
							// For a 4-vertex polygon at offset 0 the sides are 0–1, 1–2, 2–3 and
							// 0–3.
							if (((row - col == 1) || (col - row == 1)) ||
								((row - col + 1 == this.polyLens[plyIdx]) || (col - row + 1 == this.polyLens[plyIdx])))
							{
								polygonSide = true;
							}
						}

						// Polygon sides are always valid edges, others only if they don't cross the mask
						if (polygonSide || !this.CrossesPoly(this.allX[row], this.allY[row], this.allX[col], this.allY[col]))
						{
							// Only the row < col entry is stored; Dst swaps its arguments to look
							// it up.
							this._validEdges[row][col] = StraightLineDst(this.allX[row], this.allY[row], this.allX[col], this.allY[col]);
						}
					}
				}
			}

			/// <summary>
			/// Returns true when the segment is judged to cross the mask polygons, which rules it
			/// out as a direct route.
			/// </summary>
			public bool CrossesPoly(double x0, double y0, double x1, double y1)
			{
				if (this.ply.iNumPoly() <= 0)
					return false;
				// Both ends beyond the same edge of the mask's bounding box means the segment
				// cannot touch any polygon.
				if ((x0 < this.plyExtents[0] && x1 < this.plyExtents[0]) ||
					(x0 > this.plyExtents[2] && x1 > this.plyExtents[2]) ||
					(y0 < this.plyExtents[1] && y1 < this.plyExtents[1]) ||
					(y0 > this.plyExtents[3] && y1 > this.plyExtents[3]))
				{
					return false;
				}

				// SLIGHT HACK!
				using (CVV cvvOut = CVV.Create(1, 0))
				{
					int cells = 0;
					// Trimming 1% off each end keeps a segment that starts or ends on a mask
					// vertex from being clipped at that vertex; (0,0)–(100,0) is tested as
					// (1,0)–(99,0).
					double hackX0 = x0 + (.01) * (x1 - x0);
					double hackX1 = x0 + (.99) * (x1 - x0);
					double hackY0 = y0 + (.01) * (y1 - y0);
					double hackY1 = y0 + (.99) * (y1 - y0);
					// Any clipped piece written to cvvOut means part of the segment lies within
					// the mask.
					this.ply.iClipLineInt(hackX0, hackY0, hackX1, hackY1, cvvOut, 1.0, ref cells);
					if (cvvOut.iLength() > 0)
						return true;

					// There are some situations where cells == 1 but cvvOut still has a length of zero,
					// e.g. when there is a very small angle in the line being drawn. The cvvOut thing that
					// says there's something in it can be ignored, because cells==1 IF AND ONLY IF
					// the line segments joins with one of the vertices of the polygon mask and it
					// is heading outside of it, which is okay
					if (cells == 1)
					{
						// Midpoint test for the single-cell case. A result other than 1, the value
						// GetStartEndPoints also demands of a picked point, counts as crossing.
						double centerListX = x0 + (x1 - x0) / 2;
						double centerListY = y0 + (y1 - y0) / 2;
						if (Ixritra.PS.GXNet.CCSLIB.iClipPoint_PLY(this.ply, centerListX, centerListY) != 1)
							return true;
					}
					return false;
				}
			}

			/// <summary>
			/// Euclidean distance; (0,0) to (3,4) gives 5.
			/// </summary>
			public static double StraightLineDst(double x0, double y0, double x1, double y1)
			{
				double xDst = x1 - x0;
				double yDst = y1 - y0;
				return Math.Sqrt(xDst * xDst + yDst * yDst);
			}

			/// <summary>
			/// Edge weight between two vertices, or -1e32 when the pair has no stored edge; the
			/// swap matches the row &lt; col storage.
			/// </summary>
			public double Dst(int n1, int n2)
			{
				if (n1 > n2)
				{
					int swap = n1;
					n1 = n2;
					n2 = swap;
				}

				if (!_validEdges.ContainsKey(n1))
					return -1e32;
				if (!_validEdges[n1].ContainsKey(n2))
					return -1e32;

				return _validEdges[n1][n2];
			}

			/// <summary>
			/// Weight from a free point to vertex n: the straight distance if the segment is clear,
			/// otherwise -1e32.
			/// </summary>
			public double Dst(double x, double y, int n)
			{
				if (CrossesPoly(x, y, this.X[n], this.Y[n]))
					return -1e32;
				return StraightLineDst(x, y, this.X[n], this.Y[n]);
			}
		}

		/// <summary>
		/// Adds the two route endpoints to a PolyGraph as nodes 0 and 1 and shifts vertex k to node
		/// k + 2. One search can then mix endpoint and vertex edges without changing the shared
		/// graph.
		/// </summary>
		protected class PolyGraphSearch
		{
			double x0, y0, x1, y1;
			PolyGraph graph;

			public int NodeCount
			{
				// Two endpoints plus every vertex; with 10 mask vertices the nodes run 0–11.
				get { return 2 + graph.X.Length; }
			}

			public PolyGraphSearch(double x0, double y0, double x1, double y1, PolyGraph graph)
			{
				this.x0 = x0;
				this.y0 = y0;
				this.x1 = x1;
				this.y1 = y1;
				this.graph = graph;
			}

			/// <summary>
			/// Weight between two search nodes: 0 for the same node and -1e32 for no edge.
			/// Endpoint–vertex pairs are tested against the mask on demand because the precomputed
			/// graph holds only vertex pairs.
			/// </summary>
			public double Dst(int n1, int n2)
			{
				if (n1 == n2)
					return 0.0;

				// NODE1 and NODE2
				if ((n1 > 1) && (n2 > 1))
				{
					// regular mask edge
					return graph.Dst(n1 - 2, n2 - 2);
				}
				else if ((n1 == 0) && (n2 == 1))
				{
					// The direct endpoint pair is usable only when it does not cross.
					// ComputeDistance builds a search only after finding that the same segment
					// does cross, so within a search this pair yields -1e32.
					if (!graph.CrossesPoly(this.x0, this.y0, this.x1, this.y1))
						return PolyGraph.StraightLineDst(this.x0, this.y0, this.x1, this.y1);
					return -1e32;
				}
				else if ((n1 == 1) && (n2 == 0))
				{
					if (!graph.CrossesPoly(this.x0, this.y0, this.x1, this.y1))
						return PolyGraph.StraightLineDst(this.x1, this.y1, this.x0, this.y0);
					return -1e32;
				}
				else if (n1 == 0)
				{
					return graph.Dst(x0, y0, n2 - 2);
				}
				else if (n1 == 1)
				{
					return graph.Dst(x1, y1, n2 - 2);
				}
				else if (n2 == 0)
				{
					return graph.Dst(x0, y0, n1 - 2);
				}
				else if (n2 == 1)
				{
					return graph.Dst(x1, y1, n1 - 2);
				}

				return -1e32;
			}

			/// <summary>
			/// Coordinates by search node number: 0 and 1 are the endpoints, and other numbers
			/// index the graph's vertex arrays after subtracting 2.
			/// </summary>
			public double X(int n)
			{
				if (n == 0)
					return this.x0;
				else if (n == 1)
					return this.x1;
				return graph.X[n - 2];
			}

			public double Y(int n)
			{
				if (n == 0)
					return this.y0;
				else if (n == 1)
					return this.y1;
				return graph.Y[n - 2];
			}
		}

		/// <summary>
		/// Opens a database through its editor handle and locks it for the length of a using block.
		/// Dispose commits, unlocks and releases it, and since using runs Dispose on exceptions
		/// too, changes are committed even when the block throws.
		/// </summary>
		protected class CDBWrapper : IDisposable
		{
			private CDB db;
			public CDB DB
			{
				get { return db; }
			}
			private CEDB edb;

			private CDBWrapper()
			{
			}

			public static CDBWrapper Create(string dbName)
			{
				CDBWrapper rtn = new CDBWrapper();
				rtn.edb = Ixritra.Desktop.GXNet.CEDB.Load(dbName);
				rtn.edb.MakeCurrent();
				rtn.db = rtn.edb.Lock();
				return rtn;
			}

			#region IDisposable Members
			private bool _disposed = false;

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// The _disposed flag makes repeated calls do nothing; with disposing false only the
			/// references are dropped.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (!this._disposed)
				{
					if (disposing)
					{
						if (null != this.edb)
						{
							this.db.Commit();
							this.edb.UnLock();
							this.db.Dispose(); // explicit!
						}
						else
						{
							this.db.Dispose(); // explicit!
						}
					}
					this.edb = null;
					this.db = null;

					this._disposed = true;
				}
			}

			#endregion

		}

		/// <summary>
		/// The route CVVs are released on every call, whether or not disposing is true, since the
		/// form owns them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Clean up any components being used.
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			foreach (CVV cvv in this.lineXPath.Values)
				cvv.Dispose();
			foreach (CVV cvv in this.lineYPath.Values)
				cvv.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Restores the picked points from the INI and fills in a default database before the
		/// dialog is shown or synced.
		/// </summary>
		protected override void InitializeForm()  
		{
			base.InitializeForm();

			this.bStartPt = 0 != this.ini.GetInt("STARTPOINT");
			this.bEndPt = 0 != this.ini.GetInt("ENDPOINT");
			// The pick box starts checked only if a saved point exists and, when interactive, the
			// lines choice is Displayed line, matching the rule in
			// cmbLinesToProcess_SelectedValueChanged.
			this.chbStartAndEndPoints.Checked = (this.bStartPt || this.bEndPt) &&
				(GeoEngine.Core.GXNet.CSYS.iInteractive() != 1 || this.cmbLinesToProcess.strGetName() == "Displayed line");
			this.coordStart.X = this.ini.GetReal("STARTPOINT_X");
			this.coordStart.Y = this.ini.GetReal("STARTPOINT_Y");
			this.coordEnd.X = this.ini.GetReal("ENDPOINT_X");
			this.coordEnd.Y = this.ini.GetReal("ENDPOINT_Y");
			
			// With no database given, the one currently open in the application is used.
			if (string.IsNullOrEmpty(this.fedDatabase.strFilePath()) && 1 == CEDB.iHaveCurrent())
			{
				string name = "";
				CEDB.Current().IGetName(ref name);
				fedDatabase.SetFilePath(name);
			}

			// The output file is required only in interactive mode.
			this.fedOutputFile.Required = 1 == GeoEngine.Core.GXNet.CSYS.iInteractive();
		}

		/// <summary>
		/// Adds one rule to the base checks: choosing Selected lines needs at least one selected
		/// line, tested by whether FirstSelLine returns a valid line. Errors are appended to
		/// strINIError and, if asked, also shown on the combo box.
		/// </summary>
		public override bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
		{
			bool rtn = true;

			if (!base.bValidateDialog(ref strINIError, bUseErrorProvider))
				rtn = false;

			if (rtn)
			{
				using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
				{
					CDB db = w.DB;

					if (this.cmbLinesToProcess.strGetName() == "Selected lines" && 1 != db.iIsLineValid(db.FirstSelLine()))
					{
						rtn = false;

						string error = "There are no selected lines in the database";
						if (bUseErrorProvider)
							this.ControlErrorProvider.SetError(this.cmbLinesToProcess, error);
						strINIError += this.cmbLinesToProcess.FormatINIErrorString(error);
					}
				}
			}

			return rtn;
		}

		/// <summary>
		/// Entry point. It starts the timer, shows the dialog when interactive or loads the INI
		/// into the controls otherwise, and runs Execute only on OK. Non-interactive runs keep the
		/// OK result set at the start.
		/// </summary>
		[CGXAttribute("")]
		public void Run()
		{
			GeoEngine.Core.GXNet.CSYS.iGetTimer(1, ref rStartTime, ref rElapsedTime);

			DialogResult result = DialogResult.OK;

			try
			{
				// Call initialize form after InitializeComponent
				this.InitializeForm();

				if (GeoEngine.Core.GXNet.CSYS.iInteractive() != 0)
				{
					// Call ShowDialog to display the dialog and wait for it to close
					result = this.ShowDialog();
				}
				else
				{
					// Sync in non-interactive mode (execute the GX)
					this.ini.RefreshControls();
				}
			}
			catch (ApplicationException e)
			{
				// Catch these error here in order to abort the program
				if (e.Message.Length > 0)
					CSYS.Abort(e.Message);
				else
					result = DialogResult.Cancel;
			}
			catch (Exception e)
			{
				// Any other exception aborts with the form's Name in the message.
				CSYS.Abort("Failure in the \"" + this.Name + "\" GX.NET Form (" + e.Message + ")");
			}

			if (result == DialogResult.OK)
			{
				try
				{
					// Exceptions from Execute abort only when they carry a message.
					this.Execute();
				}
				catch (Exception e)
				{
					// Catch these error here in order to abort the program
					if (e.Message.Length > 0)
						CSYS.Abort(e.Message);
				}
			}
		}

		/// <summary>
		/// The steps run in a fixed order. The working mask must exist before dummy and polymask
		/// masking, and CheckMaskChannel must see the final mask before solving. The polymask
		/// backup must also be copied back before FinalizeMask copies the working mask to the
		/// user's channel.
		/// </summary>
		private void Execute()
		{	
			string outMessage = string.Empty;
			// Validation is repeated here because non-interactive runs never pass through the OK
			// button.
			if (!this.bValidateDialog(ref outMessage, false))
				CSYS.Abort(outMessage);

			// Create output channel if needed
			this.InitOutputChannel();

			// Store selected lines
			int iSelect = this.GetSelect();
			
			// Initialize mask channel
			sMaskChannel = cmbMaskChannel.strGetName();
			// The combo box value must be read first, since InitMaskChannel replaces sMaskChannel
			// with the temporary channel name.
			this.InitMaskChannel();

			// Polymask the dummy coordinates with "Dummy"
			this.MaskDummyCoordinates();
			
			// Mask the input mask with the given cultural feature mask
			if (!String.IsNullOrEmpty(this.fedCultMask.strFilePath()))
				this.MaskDummyCultMask();

			// Check the input mask
			this.CheckMaskChannel();

			// Get start and end point
			if (CSYS.iInteractive() == 1)
			{
				// If the user gives no start point, the run stops here and the temporary mask is
				// discarded without copying back.
				if (this.chbStartAndEndPoints.Checked && !this.GetStartEndPoints())
				{
					this.FinalizeMask(true);
					return;
				}
				else if (!this.chbStartAndEndPoints.Checked)
				{
					// Unchecking the box drops any points loaded from the INI, so the solve
					// ignores them.
					this.bStartPt = false;
					this.bEndPt = false;
				}
			}

			// A failed solve restores the mask and the line selection before it exits.
			if (!this.TravelingSalesmanProblem())
			{
				this.FinalizeMask(true);
				this.SetSelect(iSelect);
				CSYS.Exit();
			}

			// Write index and line data to the file
			this.WriteToIndexFile();

			// Polymask the input mask with the given cultural feature mask again
			if (!String.IsNullOrEmpty(this.fedCultMask.strFilePath()))
			{	
				// The saved pre-polymask mask is copied back into the working channel, so the
				// user's channel later gets the mask without polygon masking. The copy runs with
				// interaction off, and then the backup channel is deleted.
				CEDB.Load(this.fedDatabase.strFilePath()).MakeCurrent();

				int hMaskChannel;
				int iOldInteractive = CSYS.iInteractive();
				CSYS.SetInteractive(0);
				CSYS.SetString("COPY", "FROM", this.sMaskChannelSaved);
				CSYS.SetString("COPY", "TO", this.sMaskChannel);
				CSYS.SetString("COPY", "DECIMATE", "1");
				CSYS.SetString("COPY", "FIDSTART", "");
				CSYS.SetString("COPY", "FIDINCR", "");
				if (CSYS.iRunGX("copy") != 0)
					CSYS.Abort("The \"copy gx\" failed.");

				CSYS.SetInteractive(iOldInteractive);

				using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
				{
					CDB db = w.DB;
					hMaskChannel = db.FindChan(this.sMaskChannelSaved);
					db.LockSymb(hMaskChannel, 1, -1);
					db.DeleteSymb(hMaskChannel);
				}

			}

			// Make the original input channel back
			this.FinalizeMask(false);
			// FinalizeMask(false) copies the working mask to the user's channel, if one was
			// chosen, and deletes the temporary ones; the output channel is then loaded through
			// the database editor handle.
			CEDB.Load(this.fedDatabase.strFilePath()).LoadChan(this.editOutputChannel.strGetValue());

			// Sort the output index channel
			if (this.chbSort.Checked)
			{
				CSYS.SetString("SORTALL", "CHANNEL", editOutputChannel.strGetValue());
				CSYS.SetString("SORTALL", "ORDER", "ascending");
				CSYS.SetString("SORTALL", "READONLY", "yes");
				// A return of 1 from sortal ends the program here, before the map, the selection
				// restore and the report.
				if (1 == CSYS.iRunGX("sortal"))
					CSYS.Exit();
			}

			// Draw shortest path to new map
			if (!string.IsNullOrEmpty(this.fedMap.strFilePath()))
				this.DrawShortestPath();

			// Reset selected lines
			this.SetSelect(iSelect);

			// Open database and map if in interactive mode
			if (CSYS.iInteractive() == 1)
			{
				// The database is reloaded only if it is not already open.
				if (CEDB.iLoaded(this.fedDatabase.strFilePath()) != 1)
					CEDB.Load(this.fedDatabase.strFilePath());
				if (!String.IsNullOrEmpty(this.fedMap.strFilePath()))
					CEMAP.Load(this.fedMap.strFilePath());
			}

			GeoEngine.Core.GXNet.CSYS.iGetTimer(0, ref rStartTime, ref rElapsedTime);

			// The points are written back to the UCETSP INI group so that the next run's
			// InitializeForm restores them.
			CSYS.SetInt("UCETSP", "STARTPOINT", this.bStartPt ? 1 : 0);
			CSYS.SetInt("UCETSP", "ENDPOINT", this.bEndPt ? 1 : 0);
			CSYS.SetReal("UCETSP", "STARTPOINT_X", this.coordStart.X);
			CSYS.SetReal("UCETSP", "STARTPOINT_Y", this.coordStart.Y);
			CSYS.SetReal("UCETSP", "ENDPOINT_X", this.coordEnd.X);
			CSYS.SetReal("UCETSP", "ENDPOINT_Y", this.coordEnd.Y);

			// Add start and end point to report
			this.AddToReport();
		}
															

		/// <summary>
		/// Keeps the dialog open by setting DialogResult to None when validation fails or throws;
		/// otherwise writes every control value to the INI before the dialog closes with OK.
		/// </summary>
		private void m_btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				if (!this.bValidateDialog())
				{
					this.DialogResult = DialogResult.None;
					return;	
				}

				// Sync all controls to the INI
				this.ini.SyncDiskToMatchCurrentControls();
			}
			catch (Exception Ex)
			{
				if (Ex.Message.Length > 0)
					MessageBox.Show(Ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				CSYS.iClearErrAP();
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Repopulates both combo boxes whenever the database path names an existing file;
		/// otherwise only the mask list is emptied.
		/// </summary>
		private void fedDatabase_TextChanged(object sender, EventArgs e)
		{
			string dbName = this.fedDatabase.strFilePath();
			if (System.IO.File.Exists(dbName))
			{
				using (CDBWrapper w = CDBWrapper.Create(dbName))
				{
					CDB db = w.DB;
					this.FillMaskChannelComboBox(db);
					this.FillLinesToProcessComboBox(db);
				}
			}
			else
			{
				this.cmbMaskChannel.Items.Clear();
			}
		}

		/// <summary>
		/// Start and end points are offered only for Displayed line in interactive mode; any other
		/// choice unchecks and disables the box and clears both flags.
		/// </summary>
		private void cmbLinesToProcess_SelectedValueChanged(object sender, EventArgs e)
		{
			if (GeoEngine.Core.GXNet.CSYS.iInteractive() != 1)
				return;

			if (cmbLinesToProcess.strGetName() != "Displayed line")
			{
				this.chbStartAndEndPoints.Checked = false;
				this.chbStartAndEndPoints.Enabled = false;
				this.bStartPt = false;
				this.bEndPt = false;
			}
			else
			{
				this.chbStartAndEndPoints.Enabled = true;
			}
		}

		/// <summary>
		/// Fills the three fixed choices whose names GetSelect and bValidateDialog compare against.
		/// A previous choice is restored if present, else the first item, Displayed line, is
		/// selected.
		/// </summary>
		private void FillLinesToProcessComboBox(CDB db)
		{
			string sElement = cmbLinesToProcess.strGetName();
			cmbLinesToProcess.Items.Clear();
			using (CLST list = CLST.Create(4096))
			{
				list.AddItem("Displayed line", "D");
				list.AddItem("Selected lines", "S");
				list.AddItem("All lines", "A");
				cmbLinesToProcess.Init(list, 0);
			}

			if (cmbLinesToProcess.Items.Contains(sElement))
				cmbLinesToProcess.SetName(sElement);
			else
				cmbLinesToProcess.SelectedIndex = 0;
		}

		/// <summary>
		/// Lists the symbols db.SymbLST returns, sorted, with a blank entry first. Leaving it blank
		/// means no mask channel, so InitMaskChannel builds one with every point set to 1.
		/// </summary>
		private void FillMaskChannelComboBox(CDB db)
		{
			try
			{
				string sElement = cmbMaskChannel.strGetName();
				cmbMaskChannel.Items.Clear();
				using (CLST list = CLST.Create(4096))
				{
					db.SymbLST(list, 2);
					list.Sort(0, 0);
					list.InsertItem(0, "", "");
					cmbMaskChannel.Init(list, 0);
					// The old choice is restored only if it is still in the new list.
					if (list.iFindItem(0, sElement) != -1)
						cmbMaskChannel.SetName(sElement);
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Error filling combo-box." + ex.Message, "UCETSP", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Writes every dialog value plus the point flags and coordinates to the QC report when
		/// UCESETUP QCREPORT is nonzero; the finally block closes the report even if a write
		/// throws.
		/// </summary>
		private void AddToReport()
		{
			int iQCReport = CSYS.iGetInt("UCESETUP", "QCREPORT");
			if (!(0 == iQCReport))
			{
				CWA cwaUCETSP = null;

				try
				{
					uceutils.QCReportOpen(ReportTypeEnum.Process, ref cwaUCETSP);
					uceutils.QCReportHeader(cwaUCETSP, rStartTime, rElapsedTime, "Target Management");
					uceutils.QCReportGXInfo(cwaUCETSP, "Target Utilities/Shortest Path", "geocsusace_gxnet.dll(Ixritra.GX.CS.SELLANO.ucetsp;Run)", 1);
					uceutils.QCReportContent(cwaUCETSP, this.lblDatabase.Text, this.fedDatabase.Text, 2);
					uceutils.QCReportContent(cwaUCETSP, this.lblLinesToProcess.Text, this.cmbLinesToProcess.Text, 2);
					uceutils.QCReportContent(cwaUCETSP, this.lblMaskChannel.Text, this.cmbMaskChannel.Text, 2);
					uceutils.QCReportContent(cwaUCETSP, this.lblCultMask.Text, this.fedCultMask.Text, 2);
					uceutils.QCReportContent(cwaUCETSP, this.lblOutputChannel.Text, this.editOutputChannel.Text, 2);
					uceutils.QCReportContent(cwaUCETSP, this.lblOutputFile.Text, this.fedOutputFile.Text, 2);
					uceutils.QCReportContent(cwaUCETSP, this.lblMap.Text, this.fedMap.Text, 2);
					uceutils.QCReportContent(cwaUCETSP, this.chbSort.Text, this.chbSort.Checked ? "True" : "False", 2);
					uceutils.QCReportContent(cwaUCETSP, this.chbStartAndEndPoints.Text, this.chbStartAndEndPoints.Checked ? "True" : "False", 2);
					uceutils.QCReportContent(cwaUCETSP, "Start Point Valid", this.bStartPt ? "True" : "False", 2);
					uceutils.QCReportContent(cwaUCETSP, "End Point Valid", this.bEndPt ? "True" : "False", 2);
					uceutils.QCReportContent(cwaUCETSP, "Start X Coordinate", "" + this.coordStart.X, 2);
					uceutils.QCReportContent(cwaUCETSP, "Start Y Coordinate", "" + this.coordStart.Y, 2);
					uceutils.QCReportContent(cwaUCETSP, "End X Coordinate", "" + this.coordEnd.X, 2);
					uceutils.QCReportContent(cwaUCETSP, "End Y Coordinate", "" + this.coordEnd.Y, 2);
					cwaUCETSP.NewLine();
					cwaUCETSP.NewLine();
				}
				finally
				{
					uceutils.QCReportClose(cwaUCETSP);
				}
			}
		}

		/// <summary>
		/// Saves the current selection and narrows it to the lines to process, returning the saved
		/// handle for SetSelect. For Selected lines the selection is left alone and 0 is returned,
		/// which SetSelect treats as nothing to restore.
		/// </summary>
		private int GetSelect()
		{
			string curSymb = "";
			// The displayed line's name is read from the current database editor before the
			// wrapper locks the database.
			if (this.cmbLinesToProcess.strGetName().Equals("Displayed line"))
				CEDB.Current().IGetCurLine(ref curSymb);

			using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
			{
				CDB db = w.DB;
				int iSelect = 0;
				if (!this.cmbLinesToProcess.strGetName().Equals("Selected lines"))
				{
					iSelect = db.GetSelect();
					if (this.cmbLinesToProcess.strGetName().Equals("Displayed line"))
					{
						db.Select("", 1);
						db.Select(curSymb, 0);
					}
					else if (this.cmbLinesToProcess.strGetName().Equals("All lines"))
					{
						db.Select("", 0);
					}
				}
				return iSelect;
			}
		}

		/// <summary>
		/// Restores a selection saved by GetSelect; 0 means nothing was saved.
		/// </summary>
		private void SetSelect(int iSelect)
		{
			using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
			{
				CDB db = w.DB;
				if (!(0 == iSelect))
					db.SetSelect(iSelect);
			}
		}

		/// <summary>
		/// Makes sure the output index channel exists with type 3. An existing channel of another
		/// type is deleted and recreated with the same CreateSymb arguments, which loses its data.
		/// </summary>
		private void InitOutputChannel()
		{
			using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
			{
				CDB db = w.DB;
				if (db.iExistChan(editOutputChannel.strGetValue()) == 0)
				{
					db.CreateSymb(editOutputChannel.strGetValue(), 2, 0, 3);
				}
				else
				{
					int hChannel = db.FindChan(editOutputChannel.strGetValue());
					if (3 != db.iGetChanType(hChannel))
					{
						db.LockSymb(hChannel, 1, -1);
						db.DeleteSymb(hChannel);
						db.CreateSymb(editOutputChannel.strGetValue(), 2, 0, 3);
					}
				}
			}
		}

		/// <summary>
		/// For every selected line, sets the working mask to -2147483647 wherever X or Y is -1e32.
		/// Points without coordinates therefore never become path nodes, because
		/// TravelingSalesmanProblem takes only mask value 1.
		/// </summary>
		private void MaskDummyCoordinates()
		{
			using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
			{
				using (CVV lineX = CVV.Create(1, 0))
				{
					using (CVV lineY = CVV.Create(1, 0))
					{
						using (CVV maskLine = CVV.Create(0, 0))
						{
							CDB db = w.DB;
							int hChanX = db.GetXYZChanSymb(0);
							int hChanY = db.GetXYZChanSymb(1);
							int hMaskChannel = db.FindChan(this.sMaskChannel);
							db.LockSymb(hChanX, 0, -1);
							db.LockSymb(hChanY, 0, -1);
							db.LockSymb(hMaskChannel, 1, -1);
							for (int iLine = db.FirstSelLine(); 1 == db.iIsLineValid(iLine); iLine = db.NextSelLine(iLine))
							{
								db.LockSymb(iLine, 1, -1);
								db.GetChanVV(iLine, hChanX, lineX);
								db.GetChanVV(iLine, hChanY, lineY);
								db.GetChanVV(iLine, hMaskChannel, maskLine);
								
								for (int iIndex = 0; iIndex < lineX.iLength(); iIndex++)
								{
									if (-1e32 == lineX.rGetReal(iIndex) || -1e32 == lineY.rGetReal(iIndex))
									{
										maskLine.SetInt(iIndex, -2147483647);
									}
								}
								
								db.PutChanVV(iLine, hMaskChannel, maskLine);
								db.UnLockSymb(iLine);
							}
							db.UnLockSymb(hChanX);
							db.UnLockSymb(hChanY);
							db.UnLockSymb(hMaskChannel);
						}
					}
				}
			}
		}

		/// <summary>
		/// Backs up the working mask to sMaskChannelSaved, then runs polymask on it with the
		/// cultural mask file, the database's X and Y channel names and DUMMY set to Inside. The
		/// channel names are read in a wrapper that is closed before the GX runs, which need the
		/// database current and interaction off.
		/// </summary>
		private void MaskDummyCultMask()
		{
			string xChanName = "";
			string yChanName = "";

			using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
			{
				CDB db = w.DB;
				db.IGetChanName(db.GetXYZChanSymb(0), ref xChanName);
				db.IGetChanName(db.GetXYZChanSymb(1), ref yChanName);
			}

			CEDB.Load(this.fedDatabase.strFilePath()).MakeCurrent();

			int iOldInteractive = CSYS.iInteractive();
			CSYS.SetInteractive(0);
			CSYS.SetString("COPY", "FROM", this.sMaskChannel);
			CSYS.SetString("COPY", "TO", this.sMaskChannelSaved);
			CSYS.SetString("COPY", "DECIMATE", "1");
			CSYS.SetString("COPY", "FIDSTART", "");
			CSYS.SetString("COPY", "FIDINCR", "");
			if (CSYS.iRunGX("copy") != 0)
				CSYS.Abort("The \"copy gx\" failed.");
			CSYS.SetString("POLYMASK", "INX", xChanName);
			CSYS.SetString("POLYMASK", "INY", yChanName);
			CSYS.SetString("POLYMASK", "FILE", this.fedCultMask.strFilePath());
			CSYS.SetString("POLYMASK", "MASK", sMaskChannel);
			CSYS.SetString("POLYMASK", "DUMMY", "Inside");
			if (CSYS.iRunGX("polymask") != 0)
				CSYS.Abort("The \"polymask gx\" failed.");
			CSYS.SetInteractive(iOldInteractive);
		}

		/// <summary>
		/// Scans the working mask of the selected lines and aborts at the first value that is not
		/// 0, 1 or -2147483647; a value of 2 or -1 stops the run alike.
		/// </summary>
		private void CheckMaskChannel()
		{
			using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
			{
				using (CVV maskLine = CVV.Create(0, 0))
				{
					CDB db = w.DB;
					bool bFound = false;
					int hMaskChannel = db.FindChan(this.sMaskChannel);
					db.LockSymb(hMaskChannel, 0, -1);

					string label = string.Empty;
					for (int iLine = db.FirstSelLine(); 1 == db.iIsLineValid(iLine); iLine = db.NextSelLine(iLine))
					{
						db.LockSymb(iLine, 0, -1);
						db.ILineLabel(iLine, ref label, 15);
						db.GetChanVV(iLine, hMaskChannel, maskLine);
						db.UnLockSymb(iLine);

						// Check for the invalid value except dummy & 1 & 0
						for (int iIndex = 0; iIndex < maskLine.iLength(); iIndex++)
						{
							int iMaskVal = maskLine.iGetInt(iIndex);
							if (-2147483647 != iMaskVal && 0 != iMaskVal && 1 != iMaskVal)
							{
								bFound = true;
								break;
							}
						}
						if (bFound)
							break;
					}
					db.UnLockSymb(hMaskChannel);
					if (bFound)
						GeoEngine.Core.GXNet.CSYS.Abort("Mask channel cannot include values greater than 1.");
				}
			}
		}

		/// <summary>
		/// For each selected line, gathers the mask-1 points plus helper nodes, builds the pairwise
		/// route table, solves it with iGetShortestPath_DU, and writes each point's visit number to
		/// the output channel. Any exception, including a route the search cannot find, makes it
		/// return false, and a solver error stops at that line.
		/// </summary>
		private bool TravelingSalesmanProblem()
		{
			bool success = true;

			try
			{
				using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
				{
					using (CVV cvvX = CVV.Create(1, 0))
					{
						using (CVV cvvY = CVV.Create(1, 0))
						{
							using (CVV cvvMask = CVV.Create(0, 0))
							{
								using (CVV pathQueueDistances = CVV.Create(1, 0))
								{
									using (CVV pathEdges = CVV.Create(0, 0))
									{
										using (CVV cvvOut = CVV.Create(0, 0))
										{
											using (CPLY ply = CPLY.Create())
											{	
												CDB db = w.DB;
												int hChanX = db.GetXYZChanSymb(0);
												int hChanY = db.GetXYZChanSymb(1);
												db.LockSymb(hChanX, 0, -1);
												db.LockSymb(hChanY, 0, -1);

												// Get input mask channel handle
												int hMaskChannel = db.FindChan(this.sMaskChannel);
												db.LockSymb(hMaskChannel, 0, -1);

												// Get output index channel handle
												int hOutputChannel = db.FindChan(editOutputChannel.strGetValue());
												if (-1 == hOutputChannel)
													hOutputChannel = db.CreateSymb(editOutputChannel.strGetValue(), 2, 0, 3);
												db.LockSymb(hOutputChannel, 1, -1);

												// Loads the polygon file for the mask
												if (!String.IsNullOrEmpty(this.fedCultMask.strFilePath()))
													ply.LoadTable(this.fedCultMask.strFilePath());

												// One visibility graph serves every line; with no
												// cultural mask file the CPLY is empty and every
												// pair is joined by a straight segment.
												PolyGraph graph = PolyGraph.Create(ply);

												// Loop over all lines to find the shortest path
												for (int iLine = db.FirstSelLine(); 1 == db.iIsLineValid(iLine); )
												{
													// Store the I selected point
													List<TSPNode> selectedPoints = new List<TSPNode>();

													// Get line data
													db.LockSymb(iLine, 1, -1);
													db.GetChanVV(iLine, hChanX, cvvX);
													db.GetChanVV(iLine, hChanY, cvvY);
													db.GetChanVV(iLine, hMaskChannel, cvvMask);

													// Get line name
													string strSymbName = "";
													db.IGetSymbName(iLine, ref strSymbName);

													// Set start and end point
													if (bEndPt)
														selectedPoints.AddRange(new TSPNode[] {
														new TSPNode(-1e32, -1e32, -1),
														this.coordStart,
														this.coordEnd
													});
													else if (bStartPt)
														selectedPoints.Add(this.coordStart);

													// Re-set the length of mask line to calculate number of selected point
													cvvY.SetLen(cvvX.iLength());
													// Y and mask are set to X's length so every index
													// below is valid in all three.
													cvvMask.SetLen(cvvX.iLength());

													// Get selected points from mask line
													int iNumSelPts = 0;
													for (int iIndex = 0; iIndex < cvvX.iLength(); iIndex++)
													{
														if (1 == cvvMask.iGetInt(iIndex))
														{
															selectedPoints.Add(new TSPNode(cvvX.rGetReal(iIndex), cvvY.rGetReal(iIndex), iIndex));
															iNumSelPts++;
														}
													}

													// Save into dummy index channel for which calculation we cannot perform on
													if (iNumSelPts <= 4)
													{
														// The count excludes helper nodes, so a line with
														// four masked points is skipped even when start and
														// end points are set; its output is aligned to X's
														// fiducials.
														pathEdges.SetLen(cvvX.iLength());
														pathEdges.ReFidVV(cvvX);
														pathEdges.SetIntN(0, cvvX.iLength(), -2147483647);
														db.PutChanVV(iLine, hOutputChannel, pathEdges);
														db.UnLockSymb(iLine);
														iLine = db.NextSelLine(iLine);				// Move to the next line to find shortest path
														continue;
													}

													// Node order is [dummy, start, end, points...] with
													// an end point, [start, points...] with only a
													// start, and just the points otherwise; the solver's
													// output indexes into this array.
													TSPNode[] arrSelPts = selectedPoints.ToArray();

													// Build graph distance table
													int numDistanceEdges = arrSelPts.Length;
													// Lower triangle including the diagonal, row by row.
													// For 3 nodes the table is 0 | d10 0 | d20 d21 0,
													// giving 3*4/2 = 6 entries.
													int totalDistances = numDistanceEdges * (numDistanceEdges + 1) / 2;

													// distances[i1][i2] exists only for i2 < i1; row 0
													// stays null.
													TSPEdge[][] distances = new TSPEdge[numDistanceEdges][];
													pathQueueDistances.SetLen(totalDistances);

													CSYS.Progress(1);
													CSYS.ProgName(string.Format("Precalculating path for line {0}", strSymbName), 1);

													int i = 0;
													double maxNonNegDst = .0;
													for (int i1 = 0; i1 < numDistanceEdges; i1++)
													{
														if (i1 != 0)
															distances[i1] = new TSPEdge[i1];
														for (int i2 = 0; i2 < i1; i2++)
														{
															distances[i1][i2] = new TSPEdge(arrSelPts[i1], arrSelPts[i2], graph);
															pathQueueDistances.SetReal(i++, distances[i1][i2].Distance);

															// The longest real route sets the scale for the
															// placeholder codes below.
															if (distances[i1][i2].Distance > 0)
																maxNonNegDst = Math.Max(distances[i1][i2].Distance, maxNonNegDst);

															CSYS.ProgUpdateL(i, totalDistances);
														}
														pathQueueDistances.SetReal(i++, 0.0);
													}
													CSYS.Progress(0);
													
													// Code -1 (dummy to start or end) becomes half the
													// longest route, and code -2 (dummy to a point, or
													// start to end) becomes twice it. Orders that place
													// the dummy beside the start and end points are
													// therefore the cheaper ones. Example: a longest
													// route of 100 gives 50 and 200.
													for (i = 0; i < pathQueueDistances.iLength(); i++)
													{
														if (pathQueueDistances.rGetReal(i) == -1.0)
															pathQueueDistances.SetReal(i, maxNonNegDst / 2);
														else if (pathQueueDistances.rGetReal(i) == -2.0)
															pathQueueDistances.SetReal(i, maxNonNegDst * 2);
													}

													// A nonzero return from the solver fails the whole
													// run; cvvOut receives node indexes in visiting
													// order.
													if (0 != CCSLIB.iGetShortestPath_DU(numDistanceEdges, pathQueueDistances, 5.0, cvvOut))
													{
														success = false;
														break;
													}

													// Determine if a dummy endpoint was selected as the end point
													// -- if so, then our paths are in reverse, so we have to flip them
													bool bUserEd = this.bEndPt && cvvOut.iGetInt(1) == 2;

													// Create index string
													pathEdges.SetLen(cvvX.iLength());
													pathEdges.ReFidVV(cvvX);
													pathEdges.SetIntN(0, cvvX.iLength(), -2147483647);
													// iQueue numbers the non-special nodes 1, 2, 3 and
													// so on in solver order, at their original point
													// positions. The helper nodes get no number, every
													// other point stays -2147483647, and iQueue ends one
													// past the last number used.
													int iQueue = 1;
													List<int> iListPathNodes = new List<int>();
													for (i = 0; i < cvvOut.iLength(); i++)
													{
														// Ignore the special nodes (ended with -1)
														if (!arrSelPts[cvvOut.iGetInt(i)].Special)
														{
															pathEdges.SetInt(arrSelPts[cvvOut.iGetInt(i)].OriginalIndex, iQueue++);
															iListPathNodes.Add(cvvOut.iGetInt(i));
														}
													}

													// Change indice if needed for travelling from end to start point
													if (bUserEd)
													{
														// With nodes [dummy 0, start 1, end 2], cvvOut[1] ==
														// 2 means the end point comes right after the first
														// node, so the order runs from end to start. new =
														// iQueue - old flips it: numbers 1, 2, 3 with iQueue
														// 4 become 3, 2, 1.
														for (i = 0; i < pathEdges.iLength(); i++)
														{
															if (-2147483647 != pathEdges.iGetInt(i))
																pathEdges.SetInt(i, iQueue - pathEdges.iGetInt(i));
														}
														iListPathNodes.Reverse();
													}

													// Put index into index channel
													db.PutChanVV(iLine, hOutputChannel, pathEdges);


													// Create the X and Y paths for the shortest path in this line
													CVV pathX = CVV.Create(1, 0);
													CVV pathY = CVV.Create(1, 0);
													// -1 marks the first node, which only sets iLastIdx.
													// The route is stitched from the edge polylines
													// between consecutive real points; start and end
													// helper nodes are not in iListPathNodes, so no
													// segment to them is drawn.
													int iLastIdx = -1;
													foreach (int iIdx in iListPathNodes)
													{
														if (iLastIdx != -1)
														{
															TSPEdge cur = null;
															// Edges are stored under the larger index, and their
															// polyline runs from the smaller-index node to the
															// larger. It is copied forward when moving up and
															// backward when moving down, and each joint vertex
															// appears twice, once from each edge.
															if (iLastIdx > iIdx)
																cur = distances[iLastIdx][iIdx];
															else
																cur = distances[iIdx][iLastIdx];

															int iStart = pathX.iLength();
															pathX.SetLen(pathX.iLength() + cur.X.Length);
															pathY.SetLen(pathX.iLength());
															
															if (iLastIdx < iIdx)
															{
																for (int i2 = 0; i2 < cur.X.Length; i2++)
																{
																	pathX.SetReal(iStart, cur.X[i2]);
																	pathY.SetReal(iStart, cur.Y[i2]);
																	iStart++;
																}
															}
															else
															{
																iStart = iStart + cur.X.Length - 1;
																for (int i2 = 0; i2 < cur.X.Length; i2++)
																{
																	pathX.SetReal(iStart, cur.X[i2]);
																	pathY.SetReal(iStart, cur.Y[i2]);
																	iStart--;
																}
															}
														}
														iLastIdx = iIdx;
													}

													this.lineXPath[strSymbName] = pathX;
													this.lineYPath[strSymbName] = pathY;

													// Unlock, update
													db.UnLockSymb(iLine);
													// The loop header has no step because both the skip
													// branch and this point advance the line themselves.
													iLine = db.NextSelLine(iLine);
												}

												db.UnLockSymb(hChanX);
												db.UnLockSymb(hChanY);
												db.UnLockSymb(hOutputChannel);
												db.UnLockSymb(hMaskChannel);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				// Any failure, including the path search's ApplicationException, ends up as false,
				// and Execute then discards the working mask.
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Writes one text block per selected line: "Line: label", a header of the index, X and Y
		/// channel names, then comma-separated rows ordered by index value. Nothing is written when
		/// no output file is given.
		/// </summary>
		private void WriteToIndexFile()
		{
			if (String.IsNullOrEmpty(this.fedOutputFile.strFilePath()))
				return;

			using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
			{
				using (CVV in_x = CVV.Create(1, 0))
				{
					using (CVV in_y = CVV.Create(1, 0))
					{
						using (CVV in_index = CVV.Create(1, 0))
						{
							using (CVV lineIndex = CVV.Create(1, 0))
							{
								using (CVV lineX = CVV.Create(1, 0))
								{
									using (CVV lineY = CVV.Create(1, 0))
									{
										using (CVV in_label = CVV.Create(0, 0))
										{
											CDB db = w.DB;
											int hOutputChannel = db.FindChan(this.editOutputChannel.strGetValue());
											int hChanX = db.GetXYZChanSymb(0);
											int hChanY = db.GetXYZChanSymb(1);
											db.LockSymb(hOutputChannel, 0, -1);
											db.LockSymb(hChanX, 0, -1);
											db.LockSymb(hChanY, 0, -1);

											// Lines are first appended into one set of long CVVs,
											// with each line's length and label recorded, then cut
											// back out by those lengths below.
											int[] lineLens = new int[db.iCountSelLines()];
											string[] lineNames = new string[db.iCountSelLines()];
											int idx = 0;
											for (int iLine = db.FirstSelLine(); 1 == db.iIsLineValid(iLine); iLine = db.NextSelLine(iLine), idx++)
											{
												db.LockSymb(iLine, 0, -1);
												db.ILineLabel(iLine, ref lineNames[idx], 15);
												db.GetChanVV(iLine, hOutputChannel, lineIndex);
												db.GetChanVV(iLine, hChanX, lineX);
												db.GetChanVV(iLine, hChanY, lineY);
												db.UnLockSymb(iLine);
												in_index.Append(lineIndex);
												in_x.Append(lineX);
												in_y.Append(lineY);
												lineLens[idx] = lineIndex.iLength();
											}

											string chanXName = "";
											string chanYName = "";

											db.IGetChanName(hChanX, ref chanXName);
											db.IGetChanName(hChanY, ref chanYName);

											db.UnLockSymb(hChanX);
											db.UnLockSymb(hChanY);
											db.UnLockSymb(hOutputChannel);

											// Only the concatenated totals are compared; a
											// mismatch aborts before the file is created.
											if (in_x.iLength() != in_y.iLength() ||
												in_x.iLength() != in_index.iLength())
											{
												CSYS.Abort("Output file will not be created, because the lengths of the X/Y/Index channels do not match.");
											}

											using (System.IO.FileStream out_file = new System.IO.FileStream(this.fedOutputFile.strFilePath(),
												System.IO.FileMode.Create, System.IO.FileAccess.Write))
											{
												using (System.IO.StreamWriter sw = new System.IO.StreamWriter(out_file))
												{
													int idxStart = 0;
													for (int iLine = 0; iLine < lineLens.Length; iLine++)
													{
														lineIndex.SetLen(lineLens[iLine]);
														lineX.SetLen(lineLens[iLine]);
														lineY.SetLen(lineLens[iLine]);
														lineIndex.Copy2(0, in_index, idxStart, lineLens[iLine]);
														lineX.Copy2(0, in_x, idxStart, lineLens[iLine]);
														lineY.Copy2(0, in_y, idxStart, lineLens[iLine]);
														// SortIndex gives the row order by index value, and
														// IndexOrder applies that order to index, X and Y
														// alike so rows stay aligned.
														lineIndex.SortIndex(in_label);
														in_label.IndexOrder(lineIndex);
														in_label.IndexOrder(lineX);
														in_label.IndexOrder(lineY);

														sw.WriteLine("Line: {0}", lineNames[iLine]);
														sw.WriteLine(this.editOutputChannel.strGetValue() + "," + chanXName + "," + chanYName);
														for (int iRow = 0; iRow < lineLens[iLine]; iRow++)
															sw.WriteLine("{0},{1},{2}", lineIndex.rGetReal(iRow), lineX.rGetReal(iRow), lineY.rGetReal(iRow));
														sw.WriteLine("");
														idxStart += lineLens[iLine];
													}
													sw.Close();
													out_file.Close();
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates sMaskChannel and fills it with 1 for every point of every selected line, taking
		/// each line's length from its X channel, so with no user mask every point is a candidate.
		/// </summary>
		private void CreateMaskChannel()
		{
			using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
			{
				using (CVV list = CVV.Create(0, 0))
				{
					CDB db = w.DB;
					int hChanX = db.GetXYZChanSymb(0);
					int hMaskChannel = db.CreateSymb(this.sMaskChannel, 2, 0, 2);
					db.LockSymb(hMaskChannel, 1, -1);
					db.LockSymb(hChanX, 1, -1);

					for (int iLine = db.FirstSelLine(); 1 == db.iIsLineValid(iLine); iLine = db.NextSelLine(iLine))
					{
						db.LockSymb(iLine, 1, -1);
						db.GetChanVV(iLine, hChanX, list);
						list.FillInt(1);
						db.PutChanVV(iLine, hMaskChannel, list);
						db.UnLockSymb(iLine);
					}

					db.UnLockSymb(hChanX);
					db.UnLockSymb(hMaskChannel);
				}
			}
		}

		/// <summary>
		/// Draws each stored route into the map's Data view as group ShortestPath, with the
		/// cultural mask underneath if one is given and labelled symbols at the first and last
		/// route point. A map without a Data view gets a message and nothing is drawn.
		/// </summary>
		private void DrawShortestPath()
		{
			CEMAP map = null;
			CMAP mapMan = null;
			CMVIEW mapView = null;
			
			CVV startX = null;
			CVV startY = null;
			CVV startLabel = null;

			try
			{
				map = CEMAP.Load(this.fedMap.strFilePath());
				mapMan = map.Lock();

				if (0 == mapMan.iExistView("Data"))
				{
					CSYS.DisplayMessage(
						this.Text,
						String.Format(
							"The map \"{0}\" doesn't have \"Data\" view. No path will be plotted.",
							this.fedMap.strFilePath()
						)
					);
					return;
				}

				mapView = CMVIEW.Create(mapMan, "Data", 2);
				mapView.GroupClipMode(1);

				if (!String.IsNullOrEmpty(this.fedCultMask.strFilePath()))
					this.DrawCultMask(mapView, "ShortestPath_CultMask");

				mapView.StartGroup("ShortestPath", 1);
				double scale_mm = mapView.rScaleMM();
				mapView.TextSize(1.5 * scale_mm);

				mapView.LineColor(CMVIEW.iColor("K"));

				double xMin = -1e32, yMin = -1e32, xMax = -1e32, yMax = -1e32;
				mapView.Extent(0, 0, ref xMin, ref yMin, ref xMax, ref yMax);

				startX = CVV.Create(1, 2);
				startY = CVV.Create(1, 2);
				startLabel = CVV.Create(-128, 2);

				foreach (KeyValuePair<string, CVV> lvPair in lineXPath)
				{
					string lineName = lvPair.Key;
					CVV pX = lvPair.Value;
					CVV pY = lineYPath[lineName];
					double pathMinX = -1e32, pathMaxX = -1e32, pathMinY = -1e32, pathMaxY = -1e32;
					pX.RangeDouble(ref pathMinX, ref pathMaxX);
					pY.RangeDouble(ref pathMinY, ref pathMaxY);

					// A route is skipped only when its bounding box misses the view entirely on
					// some side; partial overlap is still drawn.
					if (pathMaxX < xMin || pathMinX > xMax || pathMinY > yMax || pathMaxY < yMin)
					{
						CSYS.DisplayMessage(
							this.Text,
							String.Format(
								"Line \"{0}\" is skipped, because it is outside of the Data view.",
								lineName
							)
						);
						continue;
					}

					CMVU.PathPlotEx(mapView, pX, pY, "", 0, -1, 67.5, 1, 2.0 * scale_mm, 0, 0);

					int len = pX.iLength();

					// Create start and end point symbols
					startX.SetReal(0, pX.rGetReal(0));
					// The two-element CVVs are reused for every line: slot 0 holds the route's
					// first point and slot 1 its last, labelled name_start and name_end.
					startX.SetReal(1, pX.rGetReal(len - 1));
					startY.SetReal(0, pY.rGetReal(0));
					startY.SetReal(1, pY.rGetReal(len - 1));
					startLabel.SetString(0, lineName + "_start");
					startLabel.SetString(1, lineName + "_end");
					CMVU.Post(mapView, startX, startY, startLabel, 0, 16, 0, 0, 1, 0);
				}
			}
			finally
			{
				// Unlock happens only when Lock succeeded; the view and CVVs are released even on
				// the early return.
				if (null != mapMan)
					map.UnLock();
				if (null != mapView)
					mapView.Dispose();
				if (null != startX)
					startX.Dispose();
				if (null != startY)
					startY.Dispose();
				if (null != startLabel)
					startLabel.Dispose();
			}
		}

		/// <summary>
		/// Lets the user click a start point, and optionally an end point, on a map showing the
		/// first selected line's points, rejecting clicks inside the cultural mask. It uses the
		/// given map or builds a temporary one from the maptmpl and media tables. Returns whether a
		/// start point was picked; bEndPt is set only if an end point was also picked.
		/// </summary>
		private bool GetStartEndPoints()
		{
			CDB db = null;
			CEMAP map = null;
			CMAP mapMan = null;
			CIPJ ipj = null;
			CMVIEW mapView = null;
			CVV cvvX = null;
			CVV cvvY = null;
			CVV cvvMask = null;
			CLTB maptmpl = null;
			CLTB media = null;
			CPLY ply = null;
			string mapName = null;

			// The flags are cleared first, so cancelling leaves both false.
			this.bStartPt = false;
			this.bEndPt = false;

			try
			{
				// Open database
				db = CDB.Open(this.fedDatabase.strFilePath(),
							  "SUPER",
							  "");

				// Get the IDs of first channels in the list and lock them
				int hChanX = db.GetXYZChanSymb(0);
				int hChanY = db.GetXYZChanSymb(1);
				int hMaskChannel = db.FindChan(this.sMaskChannel);
				// Only the first selected line's points are shown for picking.
				int iFirstLine = db.FirstSelLine();
				db.LockSymb(iFirstLine, 0, -1);
				db.LockSymb(hChanX, 0, -1);
				db.LockSymb(hChanY, 0, -1);
				db.LockSymb(hMaskChannel, 0, -1);

				// Get X & Y channel values
				cvvX = CVV.Create(1, 0);
				cvvY = CVV.Create(1, 0);
				cvvMask = CVV.Create(0, 0);
				db.GetChanVV(iFirstLine, hChanX, cvvX);
				db.GetChanVV(iFirstLine, hChanY, cvvY);
				db.GetChanVV(iFirstLine, hMaskChannel, cvvMask);

				double minValueX = 0.0, maxValueX = 0.0;
				double minValueY = 0.0, maxValueY = 0.0;
				cvvX.RangeDouble(ref minValueX, ref maxValueX);
				cvvY.RangeDouble(ref minValueY, ref maxValueY);
				double rangeX = maxValueX - minValueX;
				double rangeY = maxValueY - minValueY;

				if (!String.IsNullOrEmpty(this.fedMap.strFilePath()))
				{
					// Open map and lock before doing anything
					map = CEMAP.Load(this.fedMap.strFilePath());
					mapMan = map.Lock();
				}
				else
				{
					// Without a map, page margins come from the "portrait letter" row of maptmpl
					// and the page size from the media that row names; a missing field aborts.
					maptmpl = CLTB.Create("maptmpl", 0, 1, "portrait letter");
					Dictionary<string, int> maptmpl_fields = new Dictionary<string, int>();
					maptmpl_fields["Name"] = maptmpl.iFindField("Name");
					maptmpl_fields["Layout"] = maptmpl.iFindField("Layout");
					maptmpl_fields["Media"] = maptmpl.iFindField("Media");
					maptmpl_fields["Type"] = maptmpl.iFindField("Type");
					maptmpl_fields["Fixed"] = maptmpl.iFindField("Fixed");
					maptmpl_fields["Margin_Inside"] = maptmpl.iFindField("Margin_Inside");
					maptmpl_fields["Margin_Bottom"] = maptmpl.iFindField("Margin_Bottom");
					maptmpl_fields["Margin_Right"] = maptmpl.iFindField("Margin_Right");
					maptmpl_fields["Margin_Top"] = maptmpl.iFindField("Margin_Top");
					maptmpl_fields["Margin_Left"] = maptmpl.iFindField("Margin_Left");

					foreach (KeyValuePair<string, int> kvp in maptmpl_fields)
						if (-1 == kvp.Value)
							CSYS.Abort(String.Format("The [{0}] not found in maptmpl table.", kvp.Key));

					double marginLeft = maptmpl.rGetReal(0, maptmpl_fields["Margin_Left"]);
					double marginRight = maptmpl.rGetReal(0, maptmpl_fields["Margin_Right"]);
					double marginBottom = maptmpl.rGetReal(0, maptmpl_fields["Margin_Bottom"]);
					double marginTop = maptmpl.rGetReal(0, maptmpl_fields["Margin_Top"]);
					double marginInside = maptmpl.rGetReal(0, maptmpl_fields["Margin_Inside"]);

					string mediaName = "";
					maptmpl.IGetString(0, maptmpl_fields["Media"], ref mediaName);

					media = CLTB.Create("media", 0, 1, mediaName);
					Dictionary<string, int> media_fields = new Dictionary<string, int>();
					media_fields["Size_X"] = media.iFindField("Size_X");
					media_fields["Size_Y"] = media.iFindField("Size_Y");

					foreach (KeyValuePair<string, int> kvp in media_fields)
						if (-1 == kvp.Value)
							CSYS.Abort(String.Format("The [{0}] not found in media table.", kvp.Key));

					double mapszX = media.rGetReal(0, media_fields["Size_X"]);
					double mapszY = media.rGetReal(0, media_fields["Size_Y"]);

					ipj = CIPJ.Create();
					db.GetIPJ(hChanX, ipj);
					double distanceUnits = .0;
					string distanceUnit = "";
					ipj.IGetUnits(ref distanceUnits, ref distanceUnit);

					// Fixed temporary map name in the working directory; any old copy is deleted
					// first, and the finally block removes it again.
					mapName = "__TEMP_UCETSP_STARTEND_PICK.map";
					System.IO.File.Delete(mapName);
					mapMan = CMAP.Create(mapName, 1);

					// The data window is padded by 20% of the range on each side: X from 100 to
					// 200 gives 80 to 220.
					CMVU.Mapset(mapMan, "*Base", "*Data",
						minValueX - 0.2 * rangeX,
						maxValueX + 0.2 * rangeX,
						minValueY - 0.2 * rangeY,
						maxValueY + 0.2 * rangeY,
						String.Format("{0},{1}", mapszX, mapszY),
						1,
						1,
						-1e32,
						1.0 / distanceUnits,
						marginLeft, marginRight, marginBottom, marginTop, marginInside
					);

					// Have to release the CMAP object before performing operations on the CEMAP object
					mapMan.Dispose();
					map = CEMAP.Load(mapName);
					mapMan = map.Lock();
				}

				if (mapMan.iExistView("Data") == 0)
				{
					CSYS.DisplayMessage(
						this.Text,
						String.Format("The map doesn't have \"Data\" view. No path will be plotted.")
					);
					return false;
				}

				mapView = CMVIEW.Create(mapMan, "Data", 2);
				mapView.GroupClipMode(1);

				mapView.StartGroup("Targets_For_Pick", 1);
				mapView.SymbNumber(9);
				mapView.SymbColor(CMVIEW.iColor("K"));
				mapView.SymbFillColor(CMVIEW.iColorRGB(255, 0, 0));
				// Symbol size scales with the data, taking the larger of X range/25 and Y
				// range/15.
				mapView.SymbSize(Math.Max(rangeX / 25, rangeY / 15));

				// Dummy rows are removed from all three CVVs together so X and Y stay paired.
				CVVU.RemoveDummy3(cvvX, cvvY, cvvMask);
				mapView.Symbols(cvvX, cvvY);
				// The range is re-measured from the plotted symbols, and this extent is used to
				// zoom the display.
				mapView.GetGroupExtent("Targets_For_Pick", ref minValueX, ref minValueY, ref maxValueX, ref maxValueY, 0);
				rangeX = maxValueX - minValueX;
				rangeY = maxValueY - minValueY;
				
				if (!string.IsNullOrEmpty(this.fedCultMask.strFilePath()))
				{
					this.DrawCultMask(mapView, "Cult_Mask_For_Pick");
					ply = CPLY.Create();
					ply.LoadTable(this.fedCultMask.strFilePath());
				}

				// Unlock, save and close before we load the file again
				map.UnLock();
				mapMan.Dispose();
				mapView.Dispose();

				// Load the map again
				map = CEMAP.Load(string.IsNullOrEmpty(mapName) ? this.fedMap.strFilePath() : mapName);
				// mapName is set only for the temporary map; otherwise the user's map is reloaded.
				map.iSetCurrentView("*Data");
				map.SetWindowState(2);

				double[] savedArea = new double[4];
				// The current display area is saved so it can be restored after picking.
				map.GetDisplayArea(ref savedArea[0], ref savedArea[1], ref savedArea[2], ref savedArea[3]);

				map.SetDisplayArea(
					minValueX - 0.2 * rangeX,
					minValueY - 0.2 * rangeY,
					maxValueX + 0.2 * rangeX,
					maxValueY + 0.2 * rangeY
				);

				double startX = 0.0, startY = 0.0;		// Start point values
				int rtn = -1;
				int returnValue = 1;

				MessageBox.Show("Pick the start point for the path.", "UCETSP", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				// returnValue starts at 1, so without a cultural mask one pick is taken as given.
				// With a mask, picking repeats until the point is outside it or iGetPoint returns
				// nonzero.
				do
				{
					rtn = map.iGetPoint("Start Point", ref startX, ref startY);

					if (null != ply)
						returnValue = CCSLIB.iClipPoint_PLY(ply, startX, startY);

					if (1 != returnValue)
						MessageBox.Show("Please pick a point outside the cultural mask.", "UCETSP",
							MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				while (rtn == 0 && (null != ply && 1 != returnValue));

				if (rtn == 0)
				{
					this.coordStart.X = startX;
					this.coordStart.Y = startY;
					this.bStartPt = true;
				}

				// The end point is offered only after a start point was accepted.
				if (this.bStartPt && MessageBox.Show("Pick end point?", "UCETSP",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					do
					{
						// startX and startY are reused to hold the end point.
						rtn = map.iGetPoint("End Point", ref startX, ref startY);

						if (null != ply)
							returnValue = CCSLIB.iClipPoint_PLY(ply, startX, startY);

						if (1 != returnValue)
							MessageBox.Show("Please pick a point outside the cultural mask.", "UCETSP",
								MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					while (rtn == 0 && (null != ply && 1 != returnValue));

					if (rtn == 0)
					{
						this.coordEnd.X = startX;
						this.coordEnd.Y = startY;
						this.bEndPt = true;
					}
				}

				// Normalize
				map.SetDisplayArea(savedArea[0], savedArea[1], savedArea[2], savedArea[3]);
				map.SetWindowState(0);
				mapMan = map.Lock();

				mapView = CMVIEW.Create(mapMan, "Data", 2);
				// The pick groups are deleted so a user-supplied map is left without them.
				mapView.DeleteGroup("Targets_For_Pick");
				mapView.DeleteGroup("Cult_Mask_For_Pick");

				db.UnLockSymb(iFirstLine);
				db.UnLockSymb(hChanX);
				db.UnLockSymb(hChanY);
				db.UnLockSymb(hMaskChannel);
			}
			finally
			{
				if (null != db)
					db.Dispose(); // explicit!
				if (null != mapMan)
					map.UnLock();
				if (null != mapView)
					mapView.Dispose();
				if (null != cvvX)
					cvvX.Dispose();
				if (null != cvvY)
					cvvY.Dispose();
				if (null != cvvMask)
					cvvMask.Dispose();
				if (null != maptmpl)
					maptmpl.Dispose();
				if (null != media)
					media.Dispose();
				if (null != ply)
					ply.Dispose();

				if (!String.IsNullOrEmpty(mapName) && System.IO.File.Exists(mapName))
				{
					// Remove the temporary map from the recent document list and from disk
					CPROJ.iRemoveDocument(mapName);
					System.IO.File.Delete(mapName);

					if (System.IO.File.Exists(mapName + ".xml"))
						System.IO.File.Delete(mapName + ".xml");
				}
			}

			// True only when a start point was picked; otherwise Execute ends the run without
			// solving.
			return this.bStartPt;
		}

		/// <summary>
		/// Draws the cultural mask polygons from the file into a new group in the given view, with
		/// a green outline and green pattern fill.
		/// </summary>
		private void DrawCultMask(CMVIEW view, string sGrpName)
		{
			using (CPLY ply = CPLY.Create())
			{
				ply.LoadTable(this.fedCultMask.strFilePath());
				view.GroupClipMode(1);
				view.StartGroup(sGrpName, 1);
				view.LineStyle(0, 0);
				view.FillColor(CMVIEW.iColor("G"));
				view.LineColor(CMVIEW.iColor("G"));
				view.PatNumber(202);
				view.PatSize(3.0 * view.rScaleMM());
				view.PatThick(0.05);
				view.PolygonPLY(ply);
			}
		}

		/// <summary>
		/// Always moves work onto the temporary channel. With no user channel it is filled with
		/// ones; otherwise it is created and then overwritten by a copy of the user's channel, with
		/// interaction off during the copy GX. The user's channel is written again only by
		/// FinalizeMask.
		/// </summary>
		private void InitMaskChannel()
		{
			if (this.sMaskChannel.Length == 0)
			{
				this.sMaskChannel = this.sTempMaskChannel;
				this.CreateMaskChannel();
			}
			else
			{
				this.sMaskChannelOriginal = this.sMaskChannel;
				this.sMaskChannel = this.sTempMaskChannel;
				this.CreateMaskChannel();

				CEDB.Load(this.fedDatabase.strFilePath()).MakeCurrent();

				int iOldInteractive = CSYS.iInteractive();
				CSYS.SetInteractive(0);
				CSYS.SetString("COPY", "FROM", this.sMaskChannelOriginal);
				CSYS.SetString("COPY", "TO", this.sMaskChannel);
				CSYS.SetString("COPY", "DECIMATE", "1");
				CSYS.SetString("COPY", "FIDSTART", "");
				CSYS.SetString("COPY", "FIDINCR", "");
				if (CSYS.iRunGX("copy") != 0)
					CSYS.Abort("The \"copy gx\" failed.");
				CSYS.SetInteractive(iOldInteractive);
			}
		}

		/// <summary>
		/// The temporary channel, and the saved copy of the mask if one is left, are deleted. When
		/// cancel is true, or no user channel was chosen, nothing is copied back.
		/// </summary>
		private void FinalizeMask(bool cancel)
		{
			// Does nothing unless the temporary channel is in use, so a repeated call after
			// sMaskChannel is reset changes nothing.
			if (this.sMaskChannel == this.sTempMaskChannel)
			{
				if (!cancel && !String.IsNullOrEmpty(this.sMaskChannelOriginal))
				{
					CEDB.Load(this.fedDatabase.strFilePath()).MakeCurrent();

					int iOldInteractive = CSYS.iInteractive();
					CSYS.SetInteractive(0);
					CSYS.SetString("COPY", "FROM", this.sMaskChannel);
					CSYS.SetString("COPY", "TO", this.sMaskChannelOriginal);
					CSYS.SetString("COPY", "DECIMATE", "1");
					CSYS.SetString("COPY", "FIDSTART", "");
					CSYS.SetString("COPY", "FIDINCR", "");
					if (CSYS.iRunGX("copy") != 0)
						CSYS.Abort("The \"copy gx\" failed.");
					CSYS.SetInteractive(iOldInteractive);
				}

				int hChannel;
				using (CDBWrapper w = CDBWrapper.Create(this.fedDatabase.strFilePath()))
				{
					CDB db = w.DB;
					hChannel = db.FindChan(this.sMaskChannel);
					db.LockSymb(hChannel, 1, -1);
					db.DeleteSymb(hChannel);
					// The backup from MaskDummyCultMask exists only if a cultural mask was used
					// and Execute has not already deleted it.
					if ((hChannel = db.FindChan(this.sMaskChannelSaved)) != -1)
					{
						db.LockSymb(hChannel, 1, -1);
						db.DeleteSymb(hChannel);
					}
				}
				// Points sMaskChannel back at the user's channel, null or empty when none was
				// chosen, so later code no longer names the deleted temporary one.
				this.sMaskChannel = this.sMaskChannelOriginal;
				this.sMaskChannelOriginal = "";
			}
		}

		/// <summary>
		/// Designer layout and INI binding for group UCETSP. SORT and the string parameters follow
		/// their controls, while STARTPOINT, ENDPOINT and the four coordinates have no control and
		/// are read in InitializeForm and written in Execute.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Ixritra.GX.Controls.IntParameter intParameter1 = new Ixritra.GX.Controls.IntParameter();
			Ixritra.GX.Controls.IntParameter intParameter2 = new Ixritra.GX.Controls.IntParameter();
			Ixritra.GX.Controls.IntParameter intParameter3 = new Ixritra.GX.Controls.IntParameter();
			Ixritra.GX.Controls.RealParameter realParameter1 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.RealParameter realParameter2 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.RealParameter realParameter3 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.RealParameter realParameter4 = new Ixritra.GX.Controls.RealParameter();
			Ixritra.GX.Controls.StringParameter stringParameter1 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter2 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter3 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter4 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter5 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter6 = new Ixritra.GX.Controls.StringParameter();
			Ixritra.GX.Controls.StringParameter stringParameter7 = new Ixritra.GX.Controls.StringParameter();
			this.chbSort = new Ixritra.GX.Controls.CheckBoxControl();
			this.fedDatabase = new Ixritra.GX.Controls.FileEditControl();
			this.cmbLinesToProcess = new Ixritra.GX.Controls.ComboBoxControl();
			this.cmbMaskChannel = new Ixritra.GX.Controls.ComboBoxControl();
			this.fedCultMask = new Ixritra.GX.Controls.FileEditControl();
			this.editOutputChannel = new Ixritra.GX.Controls.EditStringControl();
			this.fedOutputFile = new Ixritra.GX.Controls.FileEditControl();
			this.fedMap = new Ixritra.GX.Controls.FileEditControl();
			this.m_panelButtons = new Ixritra.GX.Controls.PanelControl();
			this.m_btnOK = new Ixritra.GX.Controls.ButtonControl();
			this.m_btnCancel = new Ixritra.GX.Controls.ButtonControl();
			this.lblDatabase = new Ixritra.GX.Controls.LabelControl();
			this.chbStartAndEndPoints = new Ixritra.GX.Controls.CheckBoxControl();
			this.lblLinesToProcess = new Ixritra.GX.Controls.LabelControl();
			this.lblMaskChannel = new Ixritra.GX.Controls.LabelControl();
			this.lblCultMask = new Ixritra.GX.Controls.LabelControl();
			this.lblOutputChannel = new Ixritra.GX.Controls.LabelControl();
			this.lblOutputFile = new Ixritra.GX.Controls.LabelControl();
			this.lblMap = new Ixritra.GX.Controls.LabelControl();
			this.ini = new Ixritra.GX.Controls.INI(this.components);
			this.m_panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// chbSort
			// 
			this.chbSort.AutoSize = true;
			this.chbSort.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.chbSort.ErrorProviderBuddy = null;
			this.chbSort.Location = new System.Drawing.Point(135, 201);
			this.chbSort.MaximumSize = new System.Drawing.Size(0, 0);
			this.chbSort.MinimumSize = new System.Drawing.Size(0, 0);
			this.chbSort.Name = "chbSort";
			this.chbSort.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.chbSort.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.chbSort.Size = new System.Drawing.Size(115, 17);
			this.chbSort.TabIndex = 33;
			this.chbSort.Text = "Sort index channel";
			// 
			// fedDatabase
			// 
			this.fedDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.fedDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.fedDatabase.BrowseQuery = "Select File(s)";
			this.fedDatabase.DisplayOverwritePromptgDuringValidation = (Ixritra.GX.Controls.DisplayOverwritePromptDuringValidationEnum)0;
			this.fedDatabase.ErrorProviderBuddy = null;
			this.fedDatabase.FileMustBeWriteable = (Ixritra.GX.Controls.FileMustBeWriteableEnum)1;
			this.fedDatabase.FileMustExist = (Ixritra.GX.Controls.FileMustExistEnum)1;
			this.fedDatabase.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] { (Ixritra.GX.Controls.Helpers.FileFilters)2 };
			this.fedDatabase.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.fedDatabase.Location = new System.Drawing.Point(135, 14);
			this.fedDatabase.Name = "fedDatabase";
			this.fedDatabase.Size = new System.Drawing.Size(217, 21);
			this.fedDatabase.TabIndex = 24;
			this.fedDatabase.TextChanged += new System.EventHandler(this.fedDatabase_TextChanged);
			// 
			// cmbLinesToProcess
			// 
			this.cmbLinesToProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbLinesToProcess.DataSource = null;
			this.cmbLinesToProcess.DefaultValue = "";
			this.cmbLinesToProcess.ErrorProviderBuddy = null;
			this.cmbLinesToProcess.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.cmbLinesToProcess.Force = true;
			this.cmbLinesToProcess.Location = new System.Drawing.Point(135, 41);
			this.cmbLinesToProcess.Name = "cmbLinesToProcess";
			this.cmbLinesToProcess.NameOrAlias = (Ixritra.GX.Controls.ListItemEnum)0;
			this.cmbLinesToProcess.Required = true;
			this.cmbLinesToProcess.Size = new System.Drawing.Size(217, 21);
			this.cmbLinesToProcess.TabIndex = 26;
			this.cmbLinesToProcess.SelectedValueChanged += new System.EventHandler(this.cmbLinesToProcess_SelectedValueChanged);
			// 
			// cmbMaskChannel
			// 
			this.cmbMaskChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbMaskChannel.DataSource = null;
			this.cmbMaskChannel.DefaultValue = "";
			this.cmbMaskChannel.ErrorProviderBuddy = null;
			this.cmbMaskChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.cmbMaskChannel.Force = true;
			this.cmbMaskChannel.Location = new System.Drawing.Point(135, 66);
			this.cmbMaskChannel.Name = "cmbMaskChannel";
			this.cmbMaskChannel.NameOrAlias = (Ixritra.GX.Controls.ListItemEnum)0;
			this.cmbMaskChannel.Size = new System.Drawing.Size(217, 21);
			this.cmbMaskChannel.TabIndex = 28;
			// 
			// fedCultMask
			// 
			this.fedCultMask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.fedCultMask.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.fedCultMask.BrowseQuery = "Select File(s)";
			this.fedCultMask.ErrorProviderBuddy = null;
			this.fedCultMask.FileMustBeWriteable = (Ixritra.GX.Controls.FileMustBeWriteableEnum)1;
			this.fedCultMask.FileMustExist = (Ixritra.GX.Controls.FileMustExistEnum)1;
			this.fedCultMask.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] { (Ixritra.GX.Controls.Helpers.FileFilters)37 };
			this.fedCultMask.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.fedCultMask.Location = new System.Drawing.Point(135, 93);
			this.fedCultMask.Name = "fedCultMask";
			this.fedCultMask.Required = false;
			this.fedCultMask.Size = new System.Drawing.Size(217, 21);
			this.fedCultMask.TabIndex = 29;
			// 
			// editOutputChannel
			// 
			this.editOutputChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.editOutputChannel.DefaultValue = "";
			this.editOutputChannel.ErrorProviderBuddy = null;
			this.editOutputChannel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.editOutputChannel.Location = new System.Drawing.Point(135, 120);
			this.editOutputChannel.Name = "editOutputChannel";
			this.editOutputChannel.Size = new System.Drawing.Size(217, 21);
			this.editOutputChannel.TabIndex = 30;
			this.editOutputChannel.UsePasswordChars = false;
			// 
			// fedOutputFile
			// 
			this.fedOutputFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.fedOutputFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.fedOutputFile.BrowseQuery = "Select File(s)";
			this.fedOutputFile.ErrorProviderBuddy = null;
			this.fedOutputFile.FileMustBeWriteable = (Ixritra.GX.Controls.FileMustBeWriteableEnum)1;
			this.fedOutputFile.FileMustExist = (Ixritra.GX.Controls.FileMustExistEnum)0;
			this.fedOutputFile.FileOpenSave = (Ixritra.GX.Controls.FileOpenSaveEnum)1;
			this.fedOutputFile.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] { (Ixritra.GX.Controls.Helpers.FileFilters)35 };
			this.fedOutputFile.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.fedOutputFile.Location = new System.Drawing.Point(135, 147);
			this.fedOutputFile.Name = "fedOutputFile";
			this.fedOutputFile.Required = false;
			this.fedOutputFile.Size = new System.Drawing.Size(217, 21);
			this.fedOutputFile.TabIndex = 31;
			// 
			// fedMap
			// 
			this.fedMap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.fedMap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.fedMap.BrowseQuery = "Select File(s)";
			this.fedMap.DisplayOverwritePromptgDuringValidation = (Ixritra.GX.Controls.DisplayOverwritePromptDuringValidationEnum)0;
			this.fedMap.ErrorProviderBuddy = null;
			this.fedMap.FileMustBeWriteable = (Ixritra.GX.Controls.FileMustBeWriteableEnum)1;
			this.fedMap.FileMustExist = (Ixritra.GX.Controls.FileMustExistEnum)1;
			this.fedMap.Filters = new Ixritra.GX.Controls.Helpers.FileFilters[] { (Ixritra.GX.Controls.Helpers.FileFilters)8 };
			this.fedMap.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.fedMap.Location = new System.Drawing.Point(135, 174);
			this.fedMap.Name = "fedMap";
			this.fedMap.Required = false;
			this.fedMap.Size = new System.Drawing.Size(217, 21);
			this.fedMap.TabIndex = 32;
			// 
			// m_panelButtons
			// 
			this.m_panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_panelButtons.Controls.Add(this.m_btnOK);
			this.m_panelButtons.Controls.Add(this.m_btnCancel);
			this.m_panelButtons.Location = new System.Drawing.Point(0, 257);
			this.m_panelButtons.Name = "m_panelButtons";
			this.m_panelButtons.Size = new System.Drawing.Size(376, 47);
			this.m_panelButtons.TabIndex = 12;
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOK.BackColor = System.Drawing.SystemColors.Control;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.m_btnOK.Location = new System.Drawing.Point(202, 12);
			this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
			this.m_btnOK.MaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnOK.MinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.RealMaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnOK.RealMinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 8;
			this.m_btnOK.Text = "&OK";
			this.m_btnOK.UseVisualStyleBackColor = true;
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(281, 12);
			this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 5);
			this.m_btnCancel.MaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnCancel.MinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.RealMaximumSize = new System.Drawing.Size(1000, 23);
			this.m_btnCancel.RealMinimumSize = new System.Drawing.Size(20, 23);
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 9;
			this.m_btnCancel.Text = "&Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// lblDatabase
			// 
			this.lblDatabase.BuddyControl = this.fedDatabase;
			this.lblDatabase.Location = new System.Drawing.Point(16, 17);
			this.lblDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(91, 13);
			this.lblDatabase.TabIndex = 25;
			this.lblDatabase.Text = "Target database:";
			// 
			// chbStartAndEndPoints
			// 
			this.chbStartAndEndPoints.AutoSize = true;
			this.chbStartAndEndPoints.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.chbStartAndEndPoints.ErrorProviderBuddy = null;
			this.chbStartAndEndPoints.Location = new System.Drawing.Point(135, 222);
			this.chbStartAndEndPoints.MaximumSize = new System.Drawing.Size(0, 0);
			this.chbStartAndEndPoints.MinimumSize = new System.Drawing.Size(0, 0);
			this.chbStartAndEndPoints.Name = "chbStartAndEndPoints";
			this.chbStartAndEndPoints.RealMaximumSize = new System.Drawing.Size(0, 0);
			this.chbStartAndEndPoints.RealMinimumSize = new System.Drawing.Size(0, 0);
			this.chbStartAndEndPoints.Size = new System.Drawing.Size(144, 17);
			this.chbStartAndEndPoints.TabIndex = 34;
			this.chbStartAndEndPoints.Text = "Pick start and end points";
			// 
			// lblLinesToProcess
			// 
			this.lblLinesToProcess.BuddyControl = this.cmbLinesToProcess;
			this.lblLinesToProcess.Location = new System.Drawing.Point(16, 44);
			this.lblLinesToProcess.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblLinesToProcess.Name = "lblLinesToProcess";
			this.lblLinesToProcess.Size = new System.Drawing.Size(88, 13);
			this.lblLinesToProcess.TabIndex = 35;
			this.lblLinesToProcess.Text = "Lines to process:";
			// 
			// lblMaskChannel
			// 
			this.lblMaskChannel.BuddyControl = this.cmbMaskChannel;
			this.lblMaskChannel.Location = new System.Drawing.Point(16, 69);
			this.lblMaskChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblMaskChannel.Name = "lblMaskChannel";
			this.lblMaskChannel.Size = new System.Drawing.Size(75, 13);
			this.lblMaskChannel.TabIndex = 35;
			this.lblMaskChannel.Text = "Mask channel:";
			// 
			// lblCultMask
			// 
			this.lblCultMask.BuddyControl = this.fedCultMask;
			this.lblCultMask.Location = new System.Drawing.Point(16, 96);
			this.lblCultMask.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCultMask.Name = "lblCultMask";
			this.lblCultMask.Size = new System.Drawing.Size(92, 13);
			this.lblCultMask.TabIndex = 35;
			this.lblCultMask.Text = "Cultural mask file:";
			// 
			// lblOutputChannel
			// 
			this.lblOutputChannel.BuddyControl = this.editOutputChannel;
			this.lblOutputChannel.Location = new System.Drawing.Point(16, 123);
			this.lblOutputChannel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblOutputChannel.Name = "lblOutputChannel";
			this.lblOutputChannel.Size = new System.Drawing.Size(114, 13);
			this.lblOutputChannel.TabIndex = 35;
			this.lblOutputChannel.Text = "Output index channel:";
			// 
			// lblOutputFile
			// 
			this.lblOutputFile.BuddyControl = this.fedOutputFile;
			this.lblOutputFile.Location = new System.Drawing.Point(16, 150);
			this.lblOutputFile.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblOutputFile.Name = "lblOutputFile";
			this.lblOutputFile.Size = new System.Drawing.Size(91, 13);
			this.lblOutputFile.TabIndex = 35;
			this.lblOutputFile.Text = "Output index file:";
			// 
			// lblMap
			// 
			this.lblMap.BuddyControl = this.fedMap;
			this.lblMap.Location = new System.Drawing.Point(16, 177);
			this.lblMap.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblMap.Name = "lblMap";
			this.lblMap.Size = new System.Drawing.Size(60, 13);
			this.lblMap.TabIndex = 35;
			this.lblMap.Text = "Map name:";
			// 
			// ini
			// 
			this.ini.ContainerControl = this;
			this.ini.GroupName = "UCETSP";
			this.ini.GSColorParameters = new Ixritra.GX.Controls.GSColorParameter[0];
			intParameter1.BuddyControl = this.chbSort;
			intParameter1.DefaultValue = 0;
			intParameter1.HelpDescription = "(none)";
			intParameter1.Name = "SORT";
			intParameter2.BuddyControl = null;
			intParameter2.DefaultValue = 0;
			intParameter2.HelpDescription = "(none)";
			intParameter2.Name = "STARTPOINT";
			intParameter3.BuddyControl = null;
			intParameter3.DefaultValue = 0;
			intParameter3.HelpDescription = "(none)";
			intParameter3.Name = "ENDPOINT";
			this.ini.IntParameters = new Ixritra.GX.Controls.IntParameter[] {
				intParameter1,
				intParameter2,
				intParameter3};
			realParameter1.BuddyControl = null;
			realParameter1.DefaultValue = 0D;
			realParameter1.HelpDescription = "(none)";
			realParameter1.Name = "STARTPOINT_X";
			realParameter2.BuddyControl = null;
			realParameter2.DefaultValue = 0D;
			realParameter2.HelpDescription = "(none)";
			realParameter2.Name = "STARTPOINT_Y";
			realParameter3.BuddyControl = null;
			realParameter3.DefaultValue = 0D;
			realParameter3.HelpDescription = "(none)";
			realParameter3.Name = "ENDPOINT_X";
			realParameter4.BuddyControl = null;
			realParameter4.DefaultValue = 0D;
			realParameter4.HelpDescription = "(none)";
			realParameter4.Name = "ENDPOINT_Y";
			this.ini.RealParameters = new Ixritra.GX.Controls.RealParameter[] {
				realParameter1,
				realParameter2,
				realParameter3,
				realParameter4};
			stringParameter1.BuddyControl = this.fedDatabase;
			stringParameter1.DefaultValue = "";
			stringParameter1.HelpDescription = "(none)";
			stringParameter1.Name = "DATABASE";
			stringParameter2.BuddyControl = this.cmbLinesToProcess;
			stringParameter2.DefaultValue = "Selected lines";
			stringParameter2.HelpDescription = "(none)";
			stringParameter2.Name = "LINESTOPROCESS";
			stringParameter3.BuddyControl = this.cmbMaskChannel;
			stringParameter3.DefaultValue = "";
			stringParameter3.HelpDescription = "(none)";
			stringParameter3.Name = "MASKCHANNEL";
			stringParameter4.BuddyControl = this.fedCultMask;
			stringParameter4.DefaultValue = "";
			stringParameter4.HelpDescription = "(none)";
			stringParameter4.Name = "CULTMASK";
			stringParameter5.BuddyControl = this.editOutputChannel;
			stringParameter5.DefaultValue = "";
			stringParameter5.HelpDescription = "(none)";
			stringParameter5.Name = "OUTPUTCHANNEL";
			stringParameter6.BuddyControl = this.fedOutputFile;
			stringParameter6.DefaultValue = "";
			stringParameter6.HelpDescription = "(none)";
			stringParameter6.Name = "OUTPUTFILE";
			stringParameter7.BuddyControl = this.fedMap;
			stringParameter7.DefaultValue = "";
			stringParameter7.HelpDescription = "(none)";
			stringParameter7.Name = "MAP";
			this.ini.StringParameters = new Ixritra.GX.Controls.StringParameter[] {
				stringParameter1,
				stringParameter2,
				stringParameter3,
				stringParameter4,
				stringParameter5,
				stringParameter6,
				stringParameter7};
			// 
			// ucetsp
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(376, 304);
			this.Controls.Add(this.lblMap);
			this.Controls.Add(this.lblOutputFile);
			this.Controls.Add(this.lblOutputChannel);
			this.Controls.Add(this.lblCultMask);
			this.Controls.Add(this.lblMaskChannel);
			this.Controls.Add(this.lblLinesToProcess);
			this.Controls.Add(this.chbStartAndEndPoints);
			this.Controls.Add(this.chbSort);
			this.Controls.Add(this.fedMap);
			this.Controls.Add(this.fedOutputFile);
			this.Controls.Add(this.editOutputChannel);
			this.Controls.Add(this.fedCultMask);
			this.Controls.Add(this.cmbMaskChannel);
			this.Controls.Add(this.cmbLinesToProcess);
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.fedDatabase);
			this.Controls.Add(this.m_panelButtons);
			this.HelpTopicID = "geocsusace_gxnet.IXRITRA_GX_CS_SELLANO_UCETSP_RUN";
			this.Name = "ucetsp";
			this.Text = "Shortest Path";
			this.m_panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
