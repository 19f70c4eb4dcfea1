using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The walkable floor of a level as a grid of units. A unit under a prop (a collider of the level)
/// is blocked. Actors find their paths and free spots on it.
/// </summary>
public class LevelActorPropMatrix : MonoBehaviour
{
	// Floor corner, relative to the level, and the grid size
	public Vector3 LocalOrigin = new Vector3(-6f, 0f, 1f);
	public int Width = 24;
	public int Depth = 18;
	public float UnitSize = 0.5f;

	private bool[,] blocked;

	public float diagonalSize {
		get { return UnitSize * Mathf.Sqrt(2f); }
	}

	public float sqrDiagonalSize {
		get { return UnitSize * UnitSize * 2f; }
	}

	private Vector3 Origin {
		get { return transform.position + LocalOrigin; }
	}

	public void Init() {
		blocked = new bool[Width, Depth];

		Collider[] props = GetComponentsInChildren<Collider>();
		for (int x = 0; x < Width; ++x) {
			for (int z = 0; z < Depth; ++z) {
				Vector3 center = UnitIndexToRealPosition(new Point(x, z), Origin.y);
				for (int i = 0; i < props.Length; ++i) {
					Bounds bounds = props[i].bounds;
					if (props[i].enabled
						&& center.x >= bounds.min.x && center.x <= bounds.max.x
						&& center.z >= bounds.min.z && center.z <= bounds.max.z) {
						blocked[x, z] = true;
						break;
					}
				}
			}
		}
	}

	#region Units
	private bool IsInside(int x, int z) {
		return x >= 0 && x < Width && z >= 0 && z < Depth;
	}

	private bool IsFree(int x, int z) {
		return IsInside(x, z) && (blocked == null || !blocked[x, z]);
	}

	private Point RealPositionToUnitIndex(Vector3 pos) {
		Vector3 local = pos - Origin;
		return new Point(Mathf.FloorToInt(local.x / UnitSize), Mathf.FloorToInt(local.z / UnitSize));
	}

	private Point ClampToInside(Point unit) {
		return new Point(Mathf.Clamp(unit.X, 0, Width - 1), Mathf.Clamp(unit.Y, 0, Depth - 1));
	}

	public Vector3 UnitIndexToRealPosition(Point unit, float y) {
		Vector3 origin = Origin;
		return new Vector3(origin.x + (unit.X + 0.5f) * UnitSize, y, origin.z + (unit.Y + 0.5f) * UnitSize);
	}

	public Vector3 GetUnitCenterPosition(Vector3 pos) {
		return UnitIndexToRealPosition(ClampToInside(RealPositionToUnitIndex(pos)), pos.y);
	}

	public bool IsValidPosition(Vector3 pos) {
		Point unit = RealPositionToUnitIndex(pos);
		return IsFree(unit.X, unit.Y);
	}

	public Point GetRandomPropFreeUnit() {
		List<Point> freeUnits = new List<Point>();
		for (int x = 0; x < Width; ++x) {
			for (int z = 0; z < Depth; ++z) {
				if (IsFree(x, z)) {
					freeUnits.Add(new Point(x, z));
				}
			}
		}

		if (freeUnits.Count == 0) {
			return new Point(Width / 2, Depth / 2);
		}

		return freeUnits[Random.Range(0, freeUnits.Count)];
	}

	/// <summary>
	/// The farthest point from 'from' toward 'to' that stays inside the walls and off the props.
	/// </summary>
	public Vector3 TowardInsideWall(Vector3 from, Vector3 to) {
		if (IsValidPosition(to)) {
			return to;
		}

		Vector3 lastValid = from;
		float distance = Vector3.Distance(from, to);
		float step = UnitSize * 0.25f;
		for (float moved = step; moved < distance; moved += step) {
			Vector3 pos = Vector3.Lerp(from, to, moved / distance);
			if (!IsValidPosition(pos)) {
				break;
			}
			lastValid = pos;
		}

		return lastValid;
	}
	#endregion

	#region Path finding
	/// <summary>
	/// Fills 'path' (the first waypoint on top) once the path from 'from' to 'to' is found, and returns null.
	/// While the path is still being found, returns the ticket to hand back on the next call.
	/// </summary>
	public PathFinderTicket FindPath(Stack<Vector3> path, Vector3 from, Vector3 to, PathFinderTicket ticket) {
		PathFinderManager manager = GameInstance.Instance.PathFinderManager;
		if (manager == null) {
			FillPath(path, FindPathNow(from, to));
			return null;
		}

		if (ticket == null || ticket.Matrix != this || ticket.To != to) {
			ticket = new PathFinderTicket(this, from, to);
			manager.Request(ticket);
			return ticket;
		}

		if (!ticket.IsDone) {
			return ticket;
		}

		FillPath(path, ticket.Path);
		return null;
	}

	private static void FillPath(Stack<Vector3> path, List<Vector3> waypoints) {
		path.Clear();
		for (int i = waypoints.Count - 1; i >= 0; --i) {
			path.Push(waypoints[i]);
		}
	}

	/// <summary>
	/// A* over the units (8 ways, no cutting of blocked corners); the waypoints end on 'to'.
	/// </summary>
	public List<Vector3> FindPathNow(Vector3 from, Vector3 to) {
		List<Vector3> waypoints = new List<Vector3>();

		Point start = ClampToInside(RealPositionToUnitIndex(from));
		Point goal = ClampToInside(RealPositionToUnitIndex(to));

		Dictionary<Point, Point> cameFrom = new Dictionary<Point, Point>();
		Dictionary<Point, float> cost = new Dictionary<Point, float>();
		List<Point> open = new List<Point>();
		HashSet<Point> closed = new HashSet<Point>();

		cost[start] = 0f;
		open.Add(start);

		bool found = false;
		while (open.Count > 0) {
			int bestIndex = 0;
			float bestScore = float.MaxValue;
			for (int i = 0; i < open.Count; ++i) {
				float score = cost[open[i]] + Heuristic(open[i], goal);
				if (score < bestScore) {
					bestScore = score;
					bestIndex = i;
				}
			}

			Point current = open[bestIndex];
			open.RemoveAt(bestIndex);

			if (current.X == goal.X && current.Y == goal.Y) {
				found = true;
				break;
			}

			closed.Add(current);

			for (int dx = -1; dx <= 1; ++dx) {
				for (int dz = -1; dz <= 1; ++dz) {
					if (dx == 0 && dz == 0) {
						continue;
					}

					Point next = new Point(current.X + dx, current.Y + dz);
					bool isGoal = next.X == goal.X && next.Y == goal.Y;
					if (!IsInside(next.X, next.Y) || closed.Contains(next) || (!isGoal && !IsFree(next.X, next.Y))) {
						continue;
					}

					// no cutting of blocked corners
					if (dx != 0 && dz != 0 && (!IsFree(current.X + dx, current.Y) || !IsFree(current.X, current.Y + dz))) {
						continue;
					}

					float nextCost = cost[current] + ((dx != 0 && dz != 0) ? 1.41421356f : 1f);
					float oldCost;
					if (cost.TryGetValue(next, out oldCost) && oldCost <= nextCost) {
						continue;
					}

					cost[next] = nextCost;
					cameFrom[next] = current;
					if (!open.Contains(next)) {
						open.Add(next);
					}
				}
			}
		}

		if (found) {
			List<Point> units = new List<Point>();
			Point unit = goal;
			while (cameFrom.ContainsKey(unit)) {
				units.Add(unit);
				unit = cameFrom[unit];
			}
			units.Reverse();

			// The goal unit is replaced by the exact destination
			for (int i = 0; i < units.Count - 1; ++i) {
				waypoints.Add(UnitIndexToRealPosition(units[i], to.y));
			}
		}

		waypoints.Add(to);
		return waypoints;
	}

	private static float Heuristic(Point a, Point b) {
		int dx = Mathf.Abs(a.X - b.X);
		int dz = Mathf.Abs(a.Y - b.Y);
		return Mathf.Max(dx, dz) + 0.41421356f * Mathf.Min(dx, dz);
	}
	#endregion
}
