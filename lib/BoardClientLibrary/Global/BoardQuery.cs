using System;

/// <summary>
/// A query of the client to the BI server.
/// </summary>
public class BoardQuery
{
}
