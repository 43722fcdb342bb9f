using System;

public class BoardQuery
{
}
