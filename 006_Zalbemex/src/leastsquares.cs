using System;

/// <summary>
/// Weighted least-squares fit of a polynomial of degree m written in Chebyshev polynomials of the
/// first kind on [a, b]. The table holds the m + 1 coefficients followed by a and b.
/// </summary>
public class leastsquares
{
    /// <summary>
    /// Fits the first n points (x[i], y[i]) with weights w[i] and writes the table to ctbl.
    /// </summary>
    public static void buildchebyshevleastsquares(ref double[] x, ref double[] y, ref double[] w, double a, double b, int n, int m, ref double[] ctbl)
    {
        int size = m + 1;
        double[,] matrix = new double[size, size + 1];
        double[] t = new double[size];
        for (int i = 0; i < n; i++)
        {
            Chebyshev(Scale(x[i], a, b), t);
            double w2 = w[i] * w[i];
            for (int r = 0; r < size; r++)
            {
                for (int c = 0; c < size; c++)
                    matrix[r, c] += w2 * t[r] * t[c];
                matrix[r, size] += w2 * t[r] * y[i];
            }
        }

        // Normal equations by Gaussian elimination with partial pivoting; a coefficient that the
        // points do not determine (too few distinct x) is left 0.
        double[] coeff = new double[size];
        int[] pivotColumn = new int[size];
        for (int col = 0, row = 0; col < size; col++)
        {
            int best = row;
            for (int r = row + 1; r < size; r++)
                if (Math.Abs(matrix[r, col]) > Math.Abs(matrix[best, col])) best = r;
            if (row >= size || Math.Abs(matrix[best, col]) < 1e-12 * (1 + Math.Abs(matrix[0, 0])))
            {
                pivotColumn[col] = -1;
                continue;
            }
            for (int c = 0; c <= size; c++)
            {
                double tmp = matrix[row, c]; matrix[row, c] = matrix[best, c]; matrix[best, c] = tmp;
            }
            for (int r = 0; r < size; r++)
            {
                if (r == row) continue;
                double f = matrix[r, col] / matrix[row, col];
                for (int c = col; c <= size; c++)
                    matrix[r, c] -= f * matrix[row, c];
            }
            pivotColumn[col] = row++;
        }
        for (int col = 0; col < size; col++)
            coeff[col] = pivotColumn[col] < 0 ? 0 : matrix[pivotColumn[col], size] / matrix[pivotColumn[col], col];

        ctbl = new double[size + 2];
        Array.Copy(coeff, ctbl, size);
        ctbl[size] = a;
        ctbl[size + 1] = b;
    }

    /// <summary>
    /// Value at x of the polynomial of degree m in the table.
    /// </summary>
    public static double calculatechebyshevleastsquares(int m, ref double[] ctbl, double x)
    {
        double[] t = new double[m + 1];
        Chebyshev(Scale(x, ctbl[m + 1], ctbl[m + 2]), t);
        double result = 0;
        for (int i = 0; i <= m; i++)
            result += ctbl[i] * t[i];
        return result;
    }

    /// <summary>
    /// Maps [a, b] onto [-1, 1]; an empty interval maps to 0.
    /// </summary>
    private static double Scale(double x, double a, double b)
    {
        return b == a ? 0 : (2 * x - a - b) / (b - a);
    }

    private static void Chebyshev(double t, double[] result)
    {
        result[0] = 1;
        if (result.Length > 1) result[1] = t;
        for (int k = 2; k < result.Length; k++)
            result[k] = 2 * t * result[k - 1] - result[k - 2];
    }
}
