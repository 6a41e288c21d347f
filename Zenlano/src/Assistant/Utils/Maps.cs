/*
 * Decodes a string in the encoded polyline format used by the Google Maps APIs into a list of map
 * positions, adding each latitude and longitude delta to a running total, pair by pair.
 */
using System.Collections.Generic;
using Xamarin.Forms.GoogleMaps;
using System;

namespace Zenlano.Assistant.Utils
{
    public class Maps
    {
        public static List<Position> DecodePolyline(string encodedPoints)
        {
            // Null, empty or whitespace input returns null rather than an empty list, so callers
            // must check for null.
            if (string.IsNullOrWhiteSpace(encodedPoints))
            {
                return null;
            }


            int index = 0;

            char[] polylinechars = encodedPoints.ToCharArray();

            List<Position> poly = new List<Position>();

            int currentLat = 0;

            int currentLng = 0;

            int next5bits;

            int sum;

            int shifter;



            while (index < polylinechars.Length)

            {

                // calculate next latitude

                sum = 0; shifter = 0;

                do

                {

                    // Each character minus 63 gives six bits: the low five carry data, least
                    // significant chunk first, and a value of 32 or more means another chunk
                    // follows.
                    next5bits = (int)polylinechars[index++] - 63;

                    sum |= (next5bits & 31) << shifter;

                    shifter += 5;

                } while (next5bits >= 32 && index < polylinechars.Length);



                if (index >= polylinechars.Length)

                    break;



                // An odd sum means a negative delta: 3 gives ~(3>>1) = -2, while 4 gives 2; the
                // delta is added to the running coordinate.
                currentLat += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);



                //calculate next longitude

                sum = 0; shifter = 0;

                do

                {

                    next5bits = (int)polylinechars[index++] - 63;

                    sum |= (next5bits & 31) << shifter;

                    shifter += 5;

                } while (next5bits >= 32 && index < polylinechars.Length);



                if (index >= polylinechars.Length && next5bits >= 32)

                    break;



                currentLng += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);



                // Coordinates accumulate as integers scaled by 100000, so a total of 3856 becomes
                // 0.03856 degrees.
                var mLatLng = new Position(Convert.ToDouble(currentLat) / 100000.0, Convert.ToDouble(currentLng) / 100000.0);

                poly.Add(mLatLng);
            }



            return poly;

        }
    }
}
