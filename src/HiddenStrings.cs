// Stands in for the program's hidden-string table. It decodes nothing and holds none of the
// program's text: each id gives a placeholder built from the id alone, the same for the same id.
namespace ijQTKcXBtdb5ejCxbh
{
    public static class RO4oePjpPUZ32erFrX
    {
        public static string jAyk208daI(int id)
        {
            return "[s" + id + "]";
        }
    }
}
