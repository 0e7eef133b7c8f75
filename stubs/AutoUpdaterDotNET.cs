// Stand-in for AutoUpdater.NET, which no registry here serves. Frm_Start names its namespace
// (using AutoUpdaterDotNET;) and calls nothing in it, so the namespace alone stands in for it.
namespace AutoUpdaterDotNET
{
}
