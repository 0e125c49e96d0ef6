// Stands in for the GoKit tween library's GoSpline: a path through nodes, Catmull-Rom when it has four or more.
using System.Collections.Generic;
using UnityEngine;

public class GoSpline
{
	private readonly List<Vector3> _nodes;

	/// <summary>With four or more nodes the first and last only shape the ends, and the path runs from the second node to the one before last.</summary>
	public GoSpline(List<Vector3> pNodes)
	{
		_nodes = new List<Vector3>(pNodes);
	}

	/// <summary>The point at pT (0 at the start, 1 at the end), spread over the segments by their length.</summary>
	public Vector3 GetPoint(float pT)
	{
		bool curve = _nodes.Count >= 4;
		int first = curve ? 1 : 0, last = curve ? _nodes.Count - 2 : _nodes.Count - 1;
		float total = 0f;
		for (int i = first; i < last; i++)
			total += Vector3.Distance(_nodes[i], _nodes[i + 1]);
		if (total <= 0f)
			return _nodes[first];
		float distance = pT * total;
		for (int i = first; i < last; i++)
		{
			float length = Vector3.Distance(_nodes[i], _nodes[i + 1]);
			if (distance > length && i < last - 1)
			{
				distance -= length;
				continue;
			}
			float u = length > 0f ? distance / length : 0f;
			if (!curve)
				return _nodes[i] + (_nodes[i + 1] - _nodes[i]) * u;
			Vector3 p0 = _nodes[i - 1], p1 = _nodes[i], p2 = _nodes[i + 1], p3 = _nodes[i + 2];
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
		}
		return _nodes[last];
	}
}
