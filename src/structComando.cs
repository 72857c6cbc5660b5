namespace Replic.COMP.Estruturas
{
    /// <summary>
    /// One queued command: its row's guid and indx, its store, and its SQL text.
    /// </summary>
    public struct structComando
    {
        public string guid;
        public int Index;
        public int IdxConex;
        public string SqlComando;
    }
}
