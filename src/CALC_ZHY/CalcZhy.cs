/*
 * Converts grid coordinates in one of 19 numbered Transverse Mercator zones into geodetic latitude
 * and longitude in degrees. blinit fills shared static tables and series coefficients, and it must
 * run before any conversion. Otherwise rad and v stay zero, the zone origin collapses to zero and
 * the divisions by v produce non-finite results. Chg_XYH_to_LLH creates an instance, calls xytobl
 * and converts its radian results to degrees. Height passes through unchanged.
 */
using System;

namespace CALC_ZHY
{
    public class CalcZhy
    {
        public const double SemiMajorAxis = 6.378137e+06;
        public const double SemiMajorAxisWgs84 = 6.378137e+06;
        public const double FlatteningWgs84 = 0.0033528106647478;
        public const double f_tokyo = 0.0033528106811823;
        public const double Pi = 3.141592653589793;
        public const double ReferenceDistance = 1.00008557658e+07;
        public const double omega_z = -0.554;
        public const double delta_z = 4.5;

        public static double ArcsecondsPerRadian = 206264.8062;

        /// <summary>
        /// Central-meridian scale factor set by blinit; xytobl divides the inputs by it and
        /// multiplies it back into the point scale factor.
        /// </summary>
        private static double v;
        /// <summary>
        /// Radians per arcsecond, π/648000. It turns the arcsecond zone origins into radians, and
        /// dividing by it turns the convergence back into arcseconds.
        /// </summary>
        private static double rad;
        private static double e1;
        private static double e22;
        private static double c;
        private static double b1;
        private static double b2;
        private static double b3;
        private static double b4;
        private static double b5;
        private static double b6;
        private static double a1;
        private static double a2;
        private static double a3;
        private static double a4;
        private static double a5;
        private static double a6;
        private static double a7;
        private static double a8;
        private static double a9;
        private static double a10;
        private static double a11;
        private static double a12;
        private static double a13;
        private static double a14;

        // Origins of the zones in arcseconds (index = zone number)
        private static double[] al = new double[20];
        /// <summary>
        /// Latitude origins, read by xytobl as originLat, while al holds longitudes. Index 0 is
        /// never set, so valid zones are 1 to 19; bl[1] = 118800″ is 33°.
        /// </summary>
        private static double[] bl = new double[20];

        /// <summary>
        /// Writes only fixed values, so calling it again gives the same state. Every instance
        /// shares what it sets.
        /// </summary>
        public static void blinit()
        {
            bl[1] = 118800d; al[1] = 466200d;
            bl[2] = 118800d; al[2] = 471600d;
            bl[3] = 129600d; al[3] = 475800d;
            bl[4] = 118800d; al[4] = 480600d;
            bl[5] = 129600d; al[5] = 483600d;
            bl[6] = 129600d; al[6] = 489600d;
            bl[7] = 129600d; al[7] = 493800d;
            bl[8] = 129600d; al[8] = 498600d;
            bl[9] = 129600d; al[9] = 503400d;
            bl[10] = 144000d; al[10] = 507000d;
            bl[11] = 158400d; al[11] = 504900d;
            bl[12] = 158400d; al[12] = 512100d;
            bl[13] = 158400d; al[13] = 519300d;
            bl[14] = 93600d; al[14] = 511200d;
            bl[15] = 93600d; al[15] = 459000d;
            bl[16] = 93600d; al[16] = 446400d;
            bl[17] = 93600d; al[17] = 471600d;
            bl[18] = 72000d; al[18] = 489600d;
            bl[19] = 93600d; al[19] = 554400d;

            v = 0.9999;
            rad = 4.84813681109536e-06;

            // This flattening matches f_tokyo to the digits shown, not FlatteningWgs84, so every
            // coefficient below derives from it.
            double flattening = 0.003352810681182319;
            double semiMinorAxis = SemiMajorAxis * (1d - flattening);
            double majorSquared = SemiMajorAxis * SemiMajorAxis;
            double eccentricity = Math.Sqrt((majorSquared - semiMinorAxis * semiMinorAxis) / majorSquared);
            // e1 is the second eccentricity, e′² = (a² − b²)/b². From it, c = a·√(1 + e′²) = a²/b,
            // the polar radius of curvature.
            e1 = Math.Sqrt((majorSquared - semiMinorAxis * semiMinorAxis) / (semiMinorAxis * semiMinorAxis));
            c = SemiMajorAxis * Math.Sqrt(1d + e1 * e1);
            e22 = eccentricity * eccentricity;

            double e4 = e22 * e22;
            double e6 = e4 * e22;
            double e8 = e4 * e4;
            double e10 = e8 * e22;

            // Coefficients of the meridian-arc series in e², truncated after the e¹⁰ term.
            b1 = 1d + 3d * e22 / 4d + 45d * e4 / 64d + 175d * e6 / 256d;
            b1 = b1 + 11025d * e8 / 16384d + 43659d * e10 / 65536d;
            b2 = 3d * e22 / 4d + 15d * e4 / 16d + 525d * e6 / 512d;
            b2 = b2 + 2205d * e8 / 2048d + 72765d * e10 / 65536d;
            b3 = 15d * e4 / 64d + 105d * e6 / 256d + 2205d * e8 / 4096d;
            b3 += 10395d * e10 / 16384d;
            b4 = 35d * e6 / 512d + 315d * e8 / 2048d + 31185d * e10 / 131072d;
            b5 = 315d * e8 / 16384d + 3465d * e10 / 65536d;
            b6 = 693d * e10 / 131072d;

            // Coefficients of the footpoint-latitude series, truncated after the e⁸ terms.
            a1 = 1d + e22 / 4d + 7d * e4 / 64d + 15d * e6 / 256d + 579d * e8 / 16384d;
            a2 = 3d * e22 / 8d + 3d * e4 / 16d + 93d * e6 / 1024d + 87d * e8 / 2048d;
            a3 = 21d * e4 / 256d + 21d * e6 / 256d + 261d * e8 / 4096d;
            a4 = 3d * e4 / 16d + 45d * e6 / 256d + 285d * e8 / 2048d;
            a5 = 29d * e6 / 768d + 231d * e8 / 4096d;
            a6 = 21d * e6 / 256d + 483d * e8 / 4096d;
            a7 = -3d * e6 / 64d - 33d * e8 / 512d;
            a8 = -27d * e6 / 1024d - 81d * e8 / 2048d;
            a9 = 921d * e8 / 131072d;
            a10 = 71d * e8 / 2048d;
            a11 = -27d * e8 / 1024d;
            a12 = -21d * e8 / 512d;
            a13 = -e8 / 128d;
            a14 = 11d * e8 / 1024d;
        }

        /// <summary>
        /// Integer power by repeated multiplication. For y = 3 it loops twice, giving x·x·x. A
        /// negative y returns the reciprocal, and y = 0 returns 1 even for x = 0.
        /// </summary>
        private double powi(double x, int y)
        {
            if (y == 0)
            {
                return 1d;
            }
            int count = Math.Abs(y) - 1;
            double result = x;
            for (int i = 0; i < count; i++)
            {
                result *= x;
            }
            if (y > 0)
            {
                return result;
            }
            return 1d / result;
        }

        /// <summary>
        /// x is the northing from the zone origin and y the easting, both in metres. It returns
        /// latitude and longitude in radians, the meridian convergence in arcseconds and the point
        /// scale factor.
        /// </summary>
        private void xytobl(int kei, double x, double y, out double fai, out double ramda, out double gz, out double vv)
        {
            // A zone outside 1..19 yields all zeros instead of throwing, so a caller gets latitude
            // 0 and longitude 0.
            if (kei < 1 || kei > 19)
            {
                fai = 0d;
                ramda = 0d;
                gz = 0d;
                vv = 0d;
                return;
            }

            double originLat = bl[kei] * rad;
            double originLng = al[kei] * rad;
            // Removes the zone scale factor so the series below work on true ellipsoid distances.
            double yy = y / v;
            double xx = x / v;

            // Meridian arc length from the equator to the origin latitude
            double arc = b1 * originLat - b2 * Math.Sin(originLat * 2d) / 2d;
            arc = arc + b3 * Math.Sin(originLat * 4d) / 4d - b4 * Math.Sin(originLat * 6d) / 6d;
            arc = arc + b5 * Math.Sin(originLat * 8d) / 8d - b6 * Math.Sin(originLat * 10d) / 10d;
            // Scaling by a(1 − e²) turns the series into metres, so it can be added to the
            // northing.
            arc = arc * SemiMajorAxis * (1d - e22);

            // Distance from the equator divided by a, used as the argument of the footpoint
            // series. footLat is the latitude on the central meridian at that northing.
            double phi = (xx + arc) / SemiMajorAxis;
            double phi2 = phi * 2d;
            double phi4 = phi2 * 2d;
            double phi6 = phi * 6d;
            double sin2 = Math.Sin(phi2);
            double sin4 = Math.Sin(phi4);
            double sin6 = Math.Sin(phi6);
            double sin8 = Math.Sin(phi * 8d);
            double cos2 = Math.Cos(phi2);
            double cos4 = Math.Cos(phi4);
            double cos6 = Math.Cos(phi6);

            // Footpoint latitude
            double footLat = a1 * phi + a2 * sin2 + a3 * sin4 + a4 * cos2 * phi + a5 * sin6 + a6 * phi * cos4 + a7 * phi * phi * sin2 + a8 * sin2 * cos4 + a9 * sin8 + a10 * phi * cos6 + a11 * phi * sin2 * sin4 + a12 * phi * phi * sin4 + a13 * phi * phi * phi * cos2 + a14 * sin6 * cos2;

            double sinF = Math.Sin(footLat);
            double cosF = Math.Cos(footLat);
            double t = sinF / cosF;
            double t2 = t * t;
            // η² = e′²cos²φ. The next two lines use it for the meridian radius M = c/(1+η²)^{3/2}
            // and the prime-vertical radius N = c/√(1+η²).
            double eta2 = e1 * e1 * cosF * cosF;
            double meridianRadius = c / Math.Sqrt(powi(1d + eta2, 3));
            double primeRadius = c / Math.Sqrt(1d + eta2);

            // The latitude falls below the footpoint latitude through terms in y² and y⁴. On the
            // central meridian (yy = 0) it equals footLat.
            double latTerm1 = footLat - t * yy * yy / (meridianRadius * primeRadius * 2d);
            double latFactor = 5d + t2 * 3d + eta2 - 9d * eta2 * t2 - 4d * eta2 * eta2;
            double latTerm2 = t * powi(yy, 4) / (meridianRadius * powi(primeRadius, 3) * 24d);
            double latitude = latTerm1 + latFactor * latTerm2;

            double lngTerm1 = yy / (cosF * primeRadius);
            double lngTerm2 = (1d + 2d * t2 + eta2) * powi(yy, 3) / (6d * powi(primeRadius, 3) * cosF);
            double lngTerm3 = (5d + 28d * t2 + 24d * t2 * t2) * powi(yy, 5);
            lngTerm3 /= 120d * powi(primeRadius, 5) * cosF;
            // The longitude offset is an odd series in yy up to yy⁵, added to the zone's origin
            // longitude, so negative eastings give longitudes west of it.
            double longitude = originLng + (lngTerm1 - lngTerm2 + lngTerm3);

            // Meridian convergence
            double convTerm1 = t * yy / primeRadius;
            double convTerm2 = t * (1d + t2 - eta2) / (powi(primeRadius, 3) * 3d) * powi(yy, 3);
            double convTerm3 = t * (1d + t2) * (2d + 3d * t2) * powi(yy, 5) / (15d * powi(primeRadius, 5));
            double convergence = convTerm1 - convTerm2 + convTerm3;

            // Point scale factor: v at the central meridian, growing with y² and y⁴. It is written
            // out but Chg_XYH_to_LLH ignores it.
            vv = v * (1d + y * y / (2d * meridianRadius * primeRadius * v * v) + powi(y, 4) / (24d * meridianRadius * meridianRadius * primeRadius * primeRadius * powi(v, 4)));
            fai = latitude;
            ramda = longitude;
            // Dividing by rad reports the convergence in arcseconds, not radians.
            gz = convergence / rad;
        }

        /// <summary>
        /// X is the northing and Y the easting in metres; zone selects the origin. Results are in
        /// degrees, and an invalid zone gives 0, 0.
        /// </summary>
        public static void Chg_XYH_to_LLH(double X, double Y, double H, out double BLat, out double BLng, out double BHgt, int zone)
        {
            double convergence = 0d;
            double scale = 0d;
            double latitude = 0d;
            double longitude = 0d;
            // xytobl is an instance method, but all the state it reads is static and set by
            // blinit.
            CalcZhy calc = new CalcZhy();
            calc.xytobl(zone, X, Y, out latitude, out longitude, out convergence, out scale);
            // Radians to degrees; for example 0.575958653 rad × 180/π ≈ 33.0°.
            BLat = latitude * 180d / Pi;
            BLng = longitude * 180d / Pi;
            BHgt = H;
        }
    }
}
