// Stand-in for System.Data.OleDb (Access database engine / SQL Server) over SQLite. Placeholder until the stand-in is written.
namespace System.Data.OleDb
{
}
