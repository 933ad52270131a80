// Stand-in for SimpleJSON's JSONNode, which no registry serves: parsing is handed to System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonNode.Parse(aJSON));
        }

        public override string ToString()
        {
            return node?.ToJsonString() ?? "null";
        }
    }
}
