/*
 * Tests segment by segment whether two slash-separated patterns overlap; "*" on either side
 * matches any one segment.
 */
namespace solreVex.Data.System.Utils
{
    internal static class PatternUtils
    {
        public static bool IsOverlap(string left, string right)
        {
            var l = left.Split('/');
            var r = right.Split('/');

            if (l.Length != r.Length) return false;

            return l.Zip(r).All(x => x.First == "*" || x.Second == "*" || x.First == x.Second);
        }
    }
}
