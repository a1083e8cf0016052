namespace BrateVo.DotRike
{
    partial class TermDefinitionMaster
    {
    }
}
