using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the subway lines from Resources/subway.txt and lays one line out under MainController's subway.
/// </summary>
public class SubwayGenerator : MonoBehaviour {
    #region Variables
    public SubwayNode station_prefab, tunnel_prefab, finish_prefab;
    public SubwayData DATA;
    #endregion

    #region Methods
    /// <summary>
    /// Loads every line into DATA, then builds line `line` (numbered from 1): one node per entry,
    /// each starting where the one before ends, along +z.
    /// </summary>
    public void Load(int line) {
        DATA = Parse(Resources.Load<TextAsset>("subway").text);

        Transform subway = MainController.Instance.subway;
        List<SubwayNode> nodes = new List<SubwayNode>();
        Vector3 end = subway.position;
        foreach (NodeData data in DATA.Lines[line - 1].nodes) {
            SubwayNode node = Instantiate(Prefab(data.type));
            node.transform.SetParent(subway);
            node.transform.rotation = Quaternion.identity;
            node.transform.position += end - node.transform.TransformPoint(node.WayPointDirect[0]);
            end = node.transform.TransformPoint(node.WayPointDirect[node.WayPointDirect.Length - 1]);
            node.name = data.type == NodeType.Station ? data.name : data.type.ToString();
            node.data = data;
            nodes.Add(node);
        }

        // The ends of the line point to themselves on their outer side.
        for (int i = 0; i < nodes.Count; i++) {
            nodes[i].prev = nodes[Mathf.Max(i - 1, 0)];
            nodes[i].next = nodes[Mathf.Min(i + 1, nodes.Count - 1)];
        }
    }

    SubwayNode Prefab(NodeType type) {
        switch (type) {
            case NodeType.Station: return station_prefab;
            case NodeType.Tunnel: return tunnel_prefab;
            default: return finish_prefab;
        }
    }

    /// <summary>
    /// Format (see subway.txt): "line N" starts line N, each other line is "Type|name|log".
    /// </summary>
    static SubwayData Parse(string text) {
        SubwayData result = new SubwayData();
        foreach (string raw in text.Split('\n')) {
            string row = raw.Trim();
            if (row.Length == 0 || row.StartsWith("#"))
                continue;
            if (row.StartsWith("line ")) {
                result.Lines.Add(new SubwayLine());
                continue;
            }
            string[] fields = row.Split('|');
            result.Lines[result.Lines.Count - 1].nodes.Add(new NodeData {
                type = (NodeType)Enum.Parse(typeof(NodeType), fields[0].Trim()),
                name = fields.Length > 1 ? fields[1].Trim() : "",
                log = fields.Length > 2 ? fields[2].Trim() : ""
            });
        }
        return result;
    }
    #endregion
}

/// <summary>
/// All subway lines; Lines[n - 1] is line n.
/// </summary>
[Serializable]
public class SubwayData {
    public List<SubwayLine> Lines = new List<SubwayLine>();
}

/// <summary>
/// The nodes of one line, end to end.
/// </summary>
[Serializable]
public class SubwayLine {
    public List<NodeData> nodes = new List<NodeData>();
}

/// <summary>
/// One node's entry in the line data. log "some_train_enable" starts the oncoming train.
/// </summary>
[Serializable]
public class NodeData {
    public NodeType type;
    public string name = "";
    public string log = "";
}
