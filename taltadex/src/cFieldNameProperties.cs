/*
 * Holds an Id and a FieldName as plain settable strings.
 */
namespace taltadex
{
    public class cFieldNameProperties
    {


        public string Id { get; set; }

        public string FieldName { get; set; }
    }
}
