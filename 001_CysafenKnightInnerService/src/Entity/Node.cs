/*
 * Plain id, text and leaf flag, with no behaviour of its own.
 */
namespace Cysafen.Knight.Entity
{
    public class Node
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public bool Leaf { get; set; }
    }
}
