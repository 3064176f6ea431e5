/*
 * Fits straight lines by least squares and returns the intercept in a RegressionPoint's X and the
 * slope in its Y. LogarithmicRegression and PowerRegression replace each point's X, or both X and
 * Y, with its natural logarithm in place before running the same linear fit, so the caller's point
 * list is changed.
 */
using System;
using System.Collections.Generic;

namespace GarveDex.Utilities.Regression
{
    public class ReggresionType
    {
        public ReggresionType()
        {

        }
    }

    public class Regression
    {
        public static void LinearRegression()
        {
            double[] y = { 4.8D, 4.8D, 4.5D, 3.9D, 4.4D, 3.6D, 3.6D, 2.9D, 3.5D, 3D, 2.5D, 2.2D, 2.6D, 2.1D, 2.2D };
            double x_mittel = 0;
            double y_mittel = 0;
            for (int x = 0; x < y.Length; x++)
            {
                x_mittel = x_mittel + x;
                y_mittel = y_mittel + y[x];
            }
            x_mittel = x_mittel / y.Length;
            y_mittel = y_mittel / y.Length;
            double ss_x = 0;
            double ss_y = 0;
            for (int x = 0; x < y.Length; x++)
            {
                ss_x = ss_x + ((x - x_mittel) * (y[x] - y_mittel));
                ss_y = ss_y + Math.Pow((x - x_mittel), 2);
            }
            double b = ss_x / ss_y;
        }

        /// <summary>
        ///http://www.kinematicsoup.com/a-csharp-implementation-of-linear-regression
        /// </summary>
        /// <param name="dataPoints"></param>
        /// <param name="sucsessfullyCalculated">could the regression be calculated - if all points are (0,0) this is not possible as f becomes 0</param>
        /// <returns></returns>
        public static RegressionPoint LinearRegression(List<RegressionPoint> dataPoints, out bool sucsessfullyCalculated)
        {
            sucsessfullyCalculated = true;
            int count = 0;
            double runningXSum = 0.0;
            double runningYSum = 0.0;
            double runningXXSum = 0.0;
            double runningXYSum = 0.0;

            double slope = 0.0;
            double intercept = 0.0;


            RegressionPoint lineProps = new RegressionPoint(0,0);

            for (count = 0; count < dataPoints.Count; count++)
            {
                runningXSum += dataPoints[count].X;
                runningYSum += dataPoints[count].Y;
                runningXXSum += dataPoints[count].X * dataPoints[count].X;
                runningXYSum += dataPoints[count].X * dataPoints[count].Y;
            }

            // f is n·ΣX² − (ΣX)², which is zero for an empty list or when all X are equal; in that
            // case the divisions below give NaN or infinity.
            double f = dataPoints.Count * runningXXSum - runningXSum * runningXSum;

            // The intercept and slope come from the normal equations. Example (0,1),(1,3),(2,5): n
            // 3, ΣX 3, ΣY 9, ΣX² 5, ΣXY 13, f 6, intercept (45−39)/6 = 1, slope (39−27)/6 = 2.
            lineProps.X = (runningYSum * runningXXSum - runningXYSum * runningXSum) / f;

            lineProps.Y = (dataPoints.Count * runningXYSum - runningYSum * runningXSum) / f;

            // A zero determinant replaces the NaN or infinite results with (0,0) and reports
            // failure through the out flag.
            if (f == 0)
            {
                lineProps.X = 0;
                lineProps.Y = 0;
                sucsessfullyCalculated = false;
            }

            return lineProps;
        }

        public static RegressionPoint LogarithmicRegression(List<RegressionPoint> dataPoints, out bool sucsessfullyCalculated)
        {
            foreach (RegressionPoint point in dataPoints)
            {
                // Math.Log gives -Infinity for 0 and NaN for negative values, and these carry into
                // the fit.
                point.X = Math.Log(point.X);
            }

            return LinearRegression(dataPoints, out sucsessfullyCalculated);
        }

        public static RegressionPoint PowerRegression(List<RegressionPoint> dataPoints, out bool sucsessfullyCalculated)
        {
            foreach (RegressionPoint point in dataPoints)
            {
                // Fitting ln Y against ln X makes the returned slope the power and the intercept
                // the logarithm of the coefficient.
                point.X = Math.Log(point.X);
                point.Y = Math.Log(point.Y);
            }

            return LinearRegression(dataPoints, out sucsessfullyCalculated);
        }
    }

    /// <summary>
    /// A mutable pair of doubles, used both for data points and for returning the intercept (X) and
    /// slope (Y).
    /// </summary>
    public class RegressionPoint
    {
        public double X;
        public double Y;
        

        public RegressionPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public RegressionPoint()
        {
        }
    }

}
