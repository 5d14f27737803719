/*
 * Splits a straight length into pieces whose sizes stay within given bounds: an optional start
 * piece, an optional end piece, and middle pieces between minFlat and maxFlat. Calculate fills the
 * middle with as many full maxFlat pieces as fit. It then handles the remainder in one of three
 * ways: adding it as its own piece, absorbing it into the start or end piece, or shortening the
 * last full piece and appending a minFlat piece. FindMaxOccurence applies the same remainder rule
 * to a middle run alone.
 */
using System;
using System.Collections.Generic;

namespace LandaTo.Core.Helpers
{
    public class DistanceHelper
    {
        /// <returns>startPipeX, endPipeX, MiddlePipes</returns>
        public Tuple<double,double,List<double>> Calculate(double minStart, double maxStart, double minEnd, double maxEnd, double minFlat, double maxFlat, double distance, bool useStartPipe = true, bool useEndPipe = true)
        {
            // Start and end stay 0 when their piece is not used or no case assigns them, and the
            // middle list can be empty.
            double startPipeX = 0;
            double endPipeX = 0;
            var middlePipes = new List<double>();

            double remaning, maxDifference, maxMidle, modOfDistance;

            if (useStartPipe && useEndPipe)
            {
                // The whole distance fits in start plus end. The code tries end at its minimum
                // first, then end at its maximum, else start at its minimum. For example, with
                // both ranges 100–300 and distance 350, start is 250 and end 100.
                if ((distance >= minStart + minEnd) && distance <= (maxStart + maxEnd))
                {
                    remaning = distance - minEnd;
                    if (remaning <= maxStart)
                    {
                        startPipeX = remaning;
                        endPipeX = minEnd;
                    }
                    else
                    {
                        remaning = distance - maxEnd;
                        if (remaning >= minStart)
                        {
                            startPipeX = remaning;
                            endPipeX = maxEnd;
                        }
                        else
                        {
                            startPipeX = minStart;
                            endPipeX = distance - minStart;
                        }
                    }
                }
                else if (distance >= minStart + minEnd + minFlat)
                {
                    // maxDifference is how much start and end together can grow beyond their
                    // minimums. l counts the full maxFlat pieces in the remainder, and
                    // modOfDistance is what is left over.
                    maxDifference = maxStart + maxEnd - (minStart + minEnd);
                    remaning = distance - (minStart + minEnd);
                    var b = remaning % maxFlat;
                    var l = (remaning - b) / maxFlat;
                    modOfDistance = remaning % maxFlat;

                    if (modOfDistance >= minFlat)
                    {
                        startPipeX = minStart;
                        endPipeX = minEnd;
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                        middlePipes.Add(modOfDistance);
                    }
                    else if (modOfDistance <= maxDifference)
                    {
                        // This handles a leftover too short for its own piece but small enough to
                        // absorb. Example: minStart = minEnd = 100, maxStart = maxEnd = 150,
                        // minFlat 200, maxFlat 1000 and distance 2250 give remainder 2050, l 2 and
                        // leftover 50. So start is 150, end 100, and two 1000 pieces follow. If
                        // none of the four splits fits, start and end stay 0.
                        if (minStart + modOfDistance <= maxStart)
                        {
                            startPipeX = minStart + modOfDistance;
                            endPipeX = minEnd;
                        }
                        else if (minEnd + modOfDistance <= maxEnd)
                        {
                            startPipeX = minStart;
                            endPipeX = minEnd + modOfDistance;
                        }
                        else if ((modOfDistance + minStart + minEnd - maxStart) >= minEnd && (modOfDistance + minStart + minEnd - maxStart) <= maxEnd)
                        {
                            startPipeX = maxStart;
                            endPipeX = modOfDistance + minStart + minEnd - maxStart;
                        }
                        else if ((modOfDistance + minStart + minEnd - maxEnd) >= minStart && (modOfDistance + minStart + minEnd - maxEnd) <= maxStart)
                        {
                            startPipeX = modOfDistance + minStart + minEnd - maxEnd;
                            endPipeX = maxEnd;
                        }
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                    }
                    else if (modOfDistance >= minFlat)
                    {
                        startPipeX = minStart;
                        endPipeX = minEnd;
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                        middlePipes.Add(modOfDistance);
                    }
                    else
                    {
                        // This handles a leftover too large to absorb: the last full piece is
                        // shortened by minFlat minus the leftover, and a minFlat piece is added.
                        // With the bounds above and distance 2350 (leftover 150), the middle is
                        // 1000, 950, 200.
                        startPipeX = minStart;
                        endPipeX = minEnd;
                        for (int i = 0; i < l - 1; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                        middlePipes.Add(maxFlat + modOfDistance - minFlat);
                        middlePipes.Add(minFlat);
                    }
                }
                else
                {
                    // Distance is below the smallest full layout, so one middle piece takes
                    // whatever is left. That piece can be shorter than minFlat and is negative
                    // when distance is under minStart + minEnd.
                    startPipeX = minStart;
                    endPipeX = minEnd;
                    middlePipes.Add(distance - (minStart + minEnd));
                }
            }
            else if (useStartPipe)
            {
                // Only a start piece is used. A distance outside [minStart, maxStart] and below
                // minStart + minFlat sets nothing and returns 0, 0 and an empty list.
                if (distance >= minStart && distance <= maxStart)
                {
                    startPipeX = distance;
                }
                else if (distance >= minStart + minFlat)
                {
                    maxDifference = maxStart - minStart;
                    remaning = distance - minStart;
                    var b = remaning % maxFlat;
                    var l = (remaning - b) / maxFlat;
                    modOfDistance = remaning % maxFlat;

                    // The start piece absorbs the leftover when it stays within maxStart.
                    // Otherwise the leftover becomes its own piece if at least minFlat, or the
                    // last full piece is split as in the two-sided case.
                    if ((modOfDistance + minStart) <= maxStart)
                    {
                        startPipeX = modOfDistance + minStart;
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                    }
                    else if (modOfDistance >= minFlat)
                    {
                        startPipeX = minStart;
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                        middlePipes.Add(modOfDistance);
                    }
                    else if (modOfDistance == 0 && l > 0)
                    {
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                    }
                    else if (modOfDistance < minFlat && l > 0)
                    {
                        startPipeX = minStart;
                        for (int i = 0; i < l - 1; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                        maxMidle = maxFlat + modOfDistance - minFlat;
                        middlePipes.Add(maxMidle);
                        middlePipes.Add(minFlat);
                    }
                }
            }
            else if (useEndPipe)
            {
                // Mirror of the start-only branch, with the end piece taking the role of the start
                // piece.
                if (distance >= minEnd && distance <= maxEnd)
                {
                    endPipeX = distance;
                }
                else if (distance >= minEnd + minFlat)
                {
                    maxDifference = maxEnd - minEnd;
                    remaning = distance - minEnd;
                    var b = remaning % maxFlat;
                    var l = (remaning - b) / maxFlat;
                    modOfDistance = remaning % maxFlat;

                    if ((modOfDistance + minEnd) <= maxEnd)
                    {
                        endPipeX = modOfDistance + minEnd;
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                    }
                    else if (modOfDistance >= minFlat)
                    {
                        endPipeX = minEnd;
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                        middlePipes.Add(modOfDistance);
                    }
                    else if (modOfDistance == 0 && l > 0)
                    {
                        for (int i = 0; i < l; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                    }
                    else if (modOfDistance < minFlat && l > 0)
                    {
                        endPipeX = minEnd;
                        for (int i = 0; i < l - 1; i++)
                        {
                            middlePipes.Add(maxFlat);
                        }
                        maxMidle = maxFlat + modOfDistance - minFlat;
                        middlePipes.Add(maxMidle);
                        middlePipes.Add(minFlat);
                    }
                }
            }
            else
            {
                // No start or end piece is used, and divide counts full maxFlat pieces. For
                // example, minFlat 200, maxFlat 1000 and distance 3100 give divide 3 and leftover
                // 100, so the pieces are 1000, 1000, 900, 200. A distance shorter than minFlat
                // yields an empty list.
                var divide = (distance - distance % maxFlat) / maxFlat;
                modOfDistance = distance % maxFlat;
                if (modOfDistance >= minFlat)
                {
                    for (int i = 0; i < divide; i++)
                    {
                        middlePipes.Add(maxFlat);
                    }
                    middlePipes.Add(modOfDistance);
                }
                else if (modOfDistance == 0 && divide > 0)
                {
                    for (int i = 0; i < divide; i++)
                    {
                        middlePipes.Add(maxFlat);
                    }
                }
                else if (modOfDistance <= minFlat && divide > 0)
                {
                    for (int i = 0; i < divide - 1; i++)
                    {
                        middlePipes.Add(maxFlat);
                    }
                    // The shortened piece lies between maxFlat − minFlat and maxFlat, so it is at
                    // least minFlat only when maxFlat ≥ 2 × minFlat.
                    middlePipes.Add(maxFlat + modOfDistance - minFlat);
                    middlePipes.Add(minFlat);
                }
            }
            return new Tuple<double, double, List<double>>(startPipeX, endPipeX, middlePipes);
        }

        /// <summary>
        /// Adds whole maxFlat pieces, plus the remainder as its own piece when it reaches minFlat.
        /// A shorter remainder is merged into the last piece and split off as a minFlat piece only
        /// when the shortened piece stays within [minFlat, maxFlat]; otherwise it is dropped. For
        /// example, length 2100, minFlat 200, maxFlat 1000 gives 1000, 900, 200.
        /// </summary>
        private List<double> FindMaxOccurence(double length, double minFlat, double maxFlat)
        {
            var lst = new List<double>();
            var mod = length % maxFlat;

            var div = Convert.ToInt32(Math.Floor(length / maxFlat));
            for (int i = 0; i < div; i++)
            {
                lst.Add(maxFlat);
            }
            if (mod > 0)
            {
                if (mod >= minFlat)
                {
                    lst.Add(mod);
                }
                else
                {
                    if (lst.Count > 0)
                    {
                        var a = lst[lst.Count - 1] + mod;
                        if (a - minFlat >= minFlat && a - minFlat <= maxFlat)
                        {
                            lst.RemoveAt(lst.Count - 1);
                            lst.Add(a - minFlat);
                            lst.Add(minFlat);
                        }
                    }
                }
            }
            return lst;
        }
    }
}
