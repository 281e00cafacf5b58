/*
 * Builds a tree of debug nodes under one static root. Nodes come only from CreateChildNode, which
 * appends each new node to its parent's list, and each node keeps its tweakers in the order they
 * were added.
 */
using System.Collections.Generic;

/// <summary>
/// A node of the debug tree: named child nodes, and the tweakers that each one records (label,
/// range and value).
/// </summary>
public class DebugGUINode
{
	private class Tweaker
	{
		private string m_label;
		private float m_value;
		private float m_min;
		private float m_max;

		public Tweaker(string label, float value, float min, float max)
		{
			m_label = label;
			m_value = value;
			m_min = min;
			m_max = max;
		}
	}

	private static DebugGUINode s_root = new DebugGUINode("Root");

	private string m_name;
	private List<DebugGUINode> m_children = new List<DebugGUINode>();
	private List<Tweaker> m_tweakers = new List<Tweaker>();

	private DebugGUINode(string name)
	{
		m_name = name;
	}

	public static DebugGUINode CreateChildNode(string name)
	{
		return CreateChildNode(s_root, name);
	}

	public static DebugGUINode CreateChildNode(DebugGUINode parent, string name)
	{
		DebugGUINode node = new DebugGUINode(name);
		// Names are not checked, so siblings may share one, and a null parent throws here.
		parent.m_children.Add(node);
		return node;
	}

	public void AddFloatTweaker(string label, ref float value, float min, float max)
	{
		// The variable's value is copied into the record at this call, so later changes to that
		// variable are not seen.
		m_tweakers.Add(new Tweaker(label, value, min, max));
	}

	public void AddIntTweaker(string label, ref int value, int min, int max)
	{
		m_tweakers.Add(new Tweaker(label, value, min, max));
	}
}
