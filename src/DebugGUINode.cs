using System.Collections.Generic;

/// <summary>
/// A node of the debug tree: named child nodes, and the tweakers that each one records (label,
/// range and value).
/// </summary>
public class DebugGUINode
{
	private class Tweaker
	{
		public string Label;
		public float Value;
		public float Min;
		public float Max;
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
		parent.m_children.Add(node);
		return node;
	}

	public void AddFloatTweaker(string label, ref float value, float min, float max)
	{
		m_tweakers.Add(new Tweaker { Label = label, Value = value, Min = min, Max = max });
	}

	public void AddIntTweaker(string label, ref int value, int min, int max)
	{
		m_tweakers.Add(new Tweaker { Label = label, Value = value, Min = min, Max = max });
	}
}
