/*
 * Creates a Controle for each store in the table that Arquivo.LerConexoes returns, keyed by the
 * LOJA column, and uses the CONEXAO column as that store's connection string.
 */
using System;
using System.Data;

namespace Replic.COMP
{
    /// <summary>
    /// Registers one Controle per store listed in Historico's CONEXOES.
    /// </summary>
    public class Conexoes
    {
        public Conexoes()
        {
            try
            {
                DataTable dt = Arquivo.LerConexoes();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int Loja = Convert.ToInt32(dt.Rows[i]["LOJA"]);
                    // A store that is already registered, whether by an earlier row or an earlier
                    // call, keeps its running Controle. Any exception ends the loop silently, and
                    // stores added before it stay registered.
                    if (!ListaControle.ControleConex.ContainsKey(Loja))
                    {
                        ListaControle.ControleConex.Add(Loja, new Controle(Loja, Convert.ToString(dt.Rows[i]["CONEXAO"])));
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
