/*
 * Picks the first step a walker should take across a grid of traversable and blocked cells to
 * reach a goal. The constructor turns each traversable cell into a node and links it to its up to
 * eight placed neighbours, while blocked cells stay null. Each FindNextDirection call reuses those
 * nodes. SetManhattanDistances must run first to load distances to the goal and clear every Cost.
 * The recursive ComputeDirectionWeight then uses Cost as its visited mark while it searches depth
 * first, trying the neighbours nearest the goal first.
 */
using System;
using System.Linq;
using SupplamentalCL.Silverlight.Interfaces;

namespace IxreDor.Models.Common
{
	public class PathFinder
	{
		//--------------------------------------------------
		#region << Initialization >>

		public PathFinder(IPathFinderEnvironment a_pathFinderEnvironment, bool a_bCanMoveDiagonally)
		{
			if (a_pathFinderEnvironment == null) throw new ArgumentNullException("a_pathFinderEnvironment");

			_nWidth = a_pathFinderEnvironment.Width;
			_nHeight = a_pathFinderEnvironment.Height;
			_bCanMoveDiagonally = a_bCanMoveDiagonally;
			// Flat row-major grid where cell (x, y) sits at y * width + x, so on a 10-wide grid
			// (3, 2) is index 23. Blocked cells keep null.
			_nodes = new PathFinderNode[_nWidth * _nHeight];

			for(int nY=0; nY<_nHeight; nY++)
			{
				for(int nX=0; nX<_nWidth; nX++)
				{
					if (a_pathFinderEnvironment.NodeIsTraversable(nX, nY))
					{
						var node = new PathFinderNode { PositionX = nX, PositionY = nY };
						// Cells are placed row by row, so each link is made, from both sides at
						// once, when the later of two neighbours is placed.
						SetNode(nX, nY, node);
					}
				}
			}
		}

		#endregion

		//--------------------------------------------------
		#region << Actions >>

		public CardinalDirection FindNextDirection(int a_nStartX, int a_nStartY, int a_nEndX, int a_nEndY)
		{
			SetManhattanDistances(a_nEndX, a_nEndY);
			// The start cell must be in range and traversable, because otherwise GetNode returns
			// null and the next line throws.
			PathFinderNode node = GetNode(a_nStartX, a_nStartY);
			// Marks the start visited so no branch steps back onto it, and its neighbours copy
			// this 0 as their cost.
			node.Cost = 0;
			PathFinderNode next;
			ComputeDirectionWeight(node, a_nEndX, a_nEndY, out next);

			return Cardinal.GetDirectDirectionTo(node, next);
		}

		public CardinalDirection FindNextDirection(IROPositional a_start, IROPositional a_end)
		{
			SetManhattanDistances(a_end.PositionX, a_end.PositionY);
			// Unlike the other overload, the start's Cost is left null, so its neighbours take
			// cost 1 from the ?? fallback.
			PathFinderNode node = GetNode(a_start.PositionX, a_start.PositionY);
			PathFinderNode next;
			ComputeDirectionWeight(node, a_end.PositionX, a_end.PositionY, out next);

			return Cardinal.GetDirectDirectionTo(node, next);
		}

		//--------------------------------------------------
		#endregion
		//--------------------------------------------------
		#region << Private Methods >>

		private int ComputeDirectionWeight(PathFinderNode a_node, int a_nEndX, int a_nEndY, out PathFinderNode a_next)
		{
			// The query is lazy, and ToArray below takes the unvisited set once, before any
			// sibling is marked, so a later sibling is still explored even if an earlier sibling's
			// branch reached it.
			var nodes = from node in GetSurroundingNodes(a_node)
			            where !node.Cost.HasValue
			            select node;
			a_next = null;
			int nBestWeight = int.MaxValue;

			// At the goal the node returns itself as next, along with its weight:
			// ManhattanDistance 0 minus its cost, so 0 or -1 depending on the overload.
			if (a_node.ManhattanDistance == 0)
			{
				a_next = a_node;
				return a_node.Weight;
			}
			// Dead end: int.MaxValue means no route, and a_next stays null.
			if (!nodes.Any()) return int.MaxValue;

			foreach (PathFinderNode node in nodes.ToArray())
			{
				// Marks the node visited. Cost is copied from the parent rather than increased, so
				// within one search every branch that reaches the goal returns the same weight,
				// and the strict < keeps the first of them in distance order.
				node.Cost = a_node.Cost ?? 1;
				PathFinderNode unused;
				int nCurrentWeight = ComputeDirectionWeight(node, a_nEndX, a_nEndY, out unused);
				if (nCurrentWeight < nBestWeight)
				{
					nBestWeight = nCurrentWeight;
					a_next = node;
				}
			}

			return nBestWeight;
		}

		private void SetManhattanDistances(int a_nEndX, int a_nEndY)
		{
			for(var y=0; y<_nHeight; y++)
			{
				for(var x=0; x<_nWidth; x++)
				{
					PathFinderNode node = GetNode(x, y);
					if (node == null) continue;

					// Example: with the goal at (4, 1), a node at (1, 3) gets 3 + 2 = 5.
					node.ManhattanDistance = Math.Abs(x-a_nEndX) + Math.Abs(y - a_nEndY);
					// Clearing Cost unmarks every node left visited by the previous call.
					node.Cost = null;
				}
			}
		}

		private PathFinderNode[] GetSurroundingNodes(PathFinderNode a_node)
		{
			PathFinderNode[] temp;
			if (_bCanMoveDiagonally)
			{
				temp = new PathFinderNode[8] {	a_node.NorthWestNode, 
													a_node.NorthNode, 
													a_node.NorthEastNode, 
													a_node.EastNode, 
													a_node.SouthEastNode, 
													a_node.SouthNode, 
													a_node.SouthWestNode,
													a_node.WestNode };
			}
			else
			{
				temp = new PathFinderNode[4] {	a_node.NorthNode, 
													a_node.EastNode, 
													a_node.SouthNode, 
													a_node.WestNode };
			}

			var valid = from node in temp where node != null select node;
			// Null neighbours, which are blocked or off the grid, are dropped and the rest are
			// sorted nearest to the goal first. OrderBy is stable, so ties keep the compass order
			// above.
			return valid.OrderBy(node => node.ManhattanDistance).ToArray();
		}

		private void SetNode(int a_nX, int a_nY, PathFinderNode a_node)
		{
			if (a_node == null) throw new ArgumentNullException("a_node");
			int nIndex = a_nY * _nWidth + a_nX;
			if (nIndex < 0 || nIndex >= _nodes.Length) return;
			// Each node object may occupy only one cell, and this check scans the whole array on
			// each call.
			if (_nodes.Contains(a_node)) throw new InvalidOperationException("## PathFinder.SetNode: Cannot place node into path finder more than once!");

			_nodes[nIndex] = a_node;
			PathFinderNode node = null;

			// north west
			node = GetNode(a_nX-1, a_nY-1);
			if (node != null)
			{
				a_node.NorthWestNode = node;
				node.SouthEastNode = a_node;
			}

			// north
			node = GetNode(a_nX, a_nY-1);
			if (node != null)
			{
				a_node.NorthNode = node;
				node.SouthNode = a_node;
			}

			// north east 
			node = GetNode(a_nX+1, a_nY-1);
			if (node != null)
			{
				a_node.NorthEastNode = node;
				node.SouthWestNode = a_node;
			}

			// west
			node = GetNode(a_nX-1, a_nY);
			if (node != null)
			{
				a_node.WestNode = node;
				node.EastNode = a_node;
			}

			// east
			node = GetNode(a_nX+1, a_nY);
			if (node != null)
			{
				a_node.EastNode = node;
				node.WestNode = a_node;
			}

			// south west
			node = GetNode(a_nX-1, a_nY+1);
			if (node != null)
			{
				a_node.SouthWestNode = node;
				node.NorthEastNode = a_node;
			}

			// south
			node = GetNode(a_nX, a_nY+1);
			if (node != null)
			{
				a_node.SouthNode = node;
				node.NorthNode = a_node;
			}

			// south east
			node = GetNode(a_nX+1, a_nY+1);
			if (node != null)
			{
				a_node.SouthEastNode = node;
				node.NorthWestNode = a_node;
			}
		}

		private PathFinderNode GetNode(int a_nX, int a_nY)
		{
			// Coordinates are checked one by one because a row-major index alone would wrap: (-1,
			// 1) maps to the last cell of row 0.
			if (a_nX < 0 || a_nX >= _nWidth || a_nY < 0 || a_nY >= _nHeight) return null;
			int nIndex = a_nY * _nWidth + a_nX;
			if (nIndex < 0 || nIndex >= _nodes.Length) return null;
			return _nodes[nIndex];
		}

		#endregion

		//--------------------------------------------------
		#region << Fields >>

		private readonly int _nWidth = 0;
		private readonly int _nHeight = 0;
		private bool _bCanMoveDiagonally = false;
		private PathFinderNode[] _nodes = new PathFinderNode[0];

		#endregion

	}

	//--------------------------------------------------
	#region << PathFinderNode >>

	internal class PathFinderNode : IPositional
	{
		public int PositionX { get; set; }
		public int PositionY { get; set; }
		public CardinalDirection ArrivalDirection { get; set; }
		public PathFinderNode NorthNode { get; set; }
		public PathFinderNode SouthNode { get; set; }
		public PathFinderNode WestNode { get; set; }
		public PathFinderNode EastNode { get; set; }
		public PathFinderNode NorthEastNode { get; set; }	
		public PathFinderNode SouthEastNode { get; set; }
		public PathFinderNode NorthWestNode { get; set; }
		public PathFinderNode SouthWestNode { get; set; }
		public int ManhattanDistance { get; set; }
		public int? Cost { get; set; }

		public int Weight
		{
			get
			{
				// An unvisited node weighs int.MaxValue, the same value ComputeDirectionWeight
				// uses for no route.
				return Cost.HasValue ? ManhattanDistance - Cost.Value : int.MaxValue;
			}
		}
	}

	#endregion

}
