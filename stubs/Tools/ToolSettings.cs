// Stand-in for the maker's editor-tool framework: the base of a tool's settings asset. The editor
// tools themselves are not part of the game.
using System;

[Serializable]
public class ToolSettings
{
}
