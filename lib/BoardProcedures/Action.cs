namespace BoardProcedures
{
    /// <summary>
    /// One step of a procedure.
    /// </summary>
    public class Action
    {
    }
}
