using System;
namespace QuataRen
{
public class StandardDeviationCalculator
{
private long count = 0L;
private double mean = 0;
private double m2 = 0;
public StandardDeviationCalculator Add(double value)
{
this.count++;
// Welford's update: delta uses the old mean and delta2 the new one, so their product adds the
// exact increment to m2 without keeping the sum of squares.
double delta = (value - this.mean);
this.mean += delta / count;
double delta2 = (value - this.mean);
this.m2 += delta * delta2;
return this;
}

public double PopulationStdDev()
{
if (this.count <= 0) return double.NaN;
return Math.Sqrt(this.m2 / this.count);
}

public double SampleStdDev()
{
// A sample deviation needs at least two values, because it divides by count minus one.
if (this.count <= 1) return double.NaN;
return Math.Sqrt(this.m2 / (this.count - 1));
}

public long Count => this.count;

public double GetMean()
{
return this.mean;
}
}
}
