namespace HandyOutliner
{
    internal enum ShiftPageNumScope
    {
        AllNodes,
        SelectedNodeOnly,
        AllChildOfSelectedNode,
        AllSelectedNodes,
        SelectedNodeAndAllBelow,
        SelectedNodeAndAllAbove
    }
}
