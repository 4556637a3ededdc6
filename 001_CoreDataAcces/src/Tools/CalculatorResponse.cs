namespace Tools
{
    /// <summary>
    /// Valor que edita la calculadora: su titulo y el numero.
    /// </summary>
    public class CalculatorResponse
    {
        public string Titulo { get; set; }
        public decimal Valor { get; set; }
    }
}
