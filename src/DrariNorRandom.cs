/*

Random number generator.
Generates random numbers between 0 and 1, packaged to be easy to use like rand(), Random() etc.

*/
using System;


/// <summary>
/// Multiply-with-carry generator on two 32-bit halves, so the same seed always yields the same
/// sequence. Experimental draws from the same state.
/// </summary>
public class DrariNorRandom
{
	/// <summary>
	/// A zero half stays zero forever in rand32, since 36969 * 0 + (0 &gt;&gt; 16) = 0. The setters
	/// clamp with Max(1, ...).
	/// </summary>
	private uint m_w; /* must not be zero */
	private uint m_z; /* must not be zero */
	
	private Experimental experimental;
	
	public DrariNorRandom()
	{
		//The random seed
		//The seed is actually ( 4294967296 * m_z + m_w )
		m_w = 521288629;
		m_z = 362436069;
		
		experimental = new Experimental( this );
	}
	public void setSeed( uint u )
	{
		m_w = 521288629;
		// Only m_z takes the value, while m_w returns to its default. Max keeps m_z nonzero for
		// seed 0.
		m_z = System.Math.Max( 1, u );
	}
	
	public void setSeedFromTime()
	{
		long fileTime = System.DateTime.Now.ToFileTime();
		
		// The first value keeps bits 16 to 47 of the file time and the second its low 32 bits.
		// setSeed clamps each to at least 1.
		experimental.setSeed(
			(uint)(fileTime >>16),
			(uint)(fileTime %0x100000000)
		);
	}
	
	public uint getSeed()
	{
		return m_z;
	}
	
	public uint rand32() /* 32 bits of randomness */
	{
		// Each half is a 16-bit multiplier times its low 16 bits, plus its high 16 bits as carry.
		// The largest result, 36969 * 65535 + 65535, fits in a uint.
		m_z = 36969 * ( m_z & 65535 ) + ( m_z >> 16 );
		m_w = 18000 * ( m_w & 65535 ) + ( m_w >> 16 );
		
		// The high 16 bits come from m_z and the low 16 from m_w.
		return ( m_z << 16 ) + ( m_w & 65535 );
	}
	
	/*
	 * Returns a random double, between 0.0 to 1.0.
	 */
	public double randUniform()
	{
		// The factor is just under 2^-32, so u = 0 gives about 2.3e-10 and u = 4294967295 about
		// 0.9999999995. The result is never 0 or 1, which keeps the Log calls below finite.
		uint u = rand32();
		
		//Convert a number to (0, 1) instead of [0, 1)
		return ( u + 1.0 ) * 2.328306435454494e-10;
	}
	
	/*
	 * Returns a random uint between 0 to n-1.
	 */
	public uint rand32(uint n)
	{
		if (n==0)
			throw new Exception("m must be positive");
		else if (n==1)
			return 0;
		
		// Truncating a value in (0, n) gives 0 to n-1, so n = 6 yields 0 to 5.
		return (uint)randUniform( n );
	}
	
	/*
	 * Returns a random int between n to m.
	 */
	public int rand32(int n, int m)
	{
		if (n==m)
			return n;
		else if (n>m)
			throw new Exception("m must be greater than n");
		
		
		// Both ends are inclusive, so n = 3 and m = 5 give mDiff 3 and results 3, 4 or 5.
		int mDiff = m-n+1;
		
		return (int)rand32( (uint)( mDiff ) )+ n; //bw, fi between n-m
	}
	
	
	/*
	 * Returns a random double between 0 and n.
	 */
	public double randUniform( double n )
	{
		if (n<=0)
			throw new Exception("m must be positive");
		
		return randUniform()* n;
	}
	
	/*
	 * Returns a random double between n and m.
	 */
	public double randUniform( double n, double m )
	{
		if (n>=m)
			throw new Exception("m must be greater than n");
		
		// The result lies in the open interval (n, m).
		double mDiff = m-n;
		
		return randUniform( mDiff )+ n;
	}
	
	/*
	 * Experimental Functions: Random variables from specific distributions.
	 * 
	 * Added Sept 2009
	 *
	 * 13 September 2009 Added
	 *    randInverseGamma, randWeibull, randCauchy, randStudentT, randLaplace, randLogNormal, and randBeta
	 * 12 September 2009 Original functions (randNormal, randExponential, randGamma, randChiSquare)
	 */
	public class Experimental
	{
		DrariNorRandom outer;
		
		public Experimental( DrariNorRandom outer )
		{
			this.outer = outer;
		}
		
		public void setSeed( uint u, uint v )
		{
			outer.m_w = System.Math.Max( 1, u );
			outer.m_z = System.Math.Max( 1, v );		
		}
		
		public void getSeed( ref uint u, ref uint v )
		{
			u = outer.m_w;
			v = outer.m_z;		
		}
		
		//
		// Generate a random number from a normal distribution 
		// 
		// We use the Box-Muller algorithm. This is bad ass.
		// 
		// Uh...normalize?
		//    http://www.taygeta.com/random/normal.html
		//
		public double randNormal()
		{
			double u1 = outer.randUniform();
			double u2 = outer.randUniform();
			
			// Because u1 > 0, Log is finite. Only the sine half of the Box-Muller pair is used,
			// and each call consumes two uniform draws.
			double sqrt = System.Math.Sqrt( -2.0 * System.Math.Log( u1 ) );
			double theta = 2 * System.Math.PI * u2;
			
			return sqrt * System.Math.Sin( theta );
		}
		
		//
		// Generate a random number from a normal distribution given the mean (m)
		// and the standard deviation (s).
		// 13 October changed the std of x = sx instead of sx^2 
		//    (changed sin t^2 to sin t)
		//
		public double randNormal( double m, double s )
		{
			if ( s <= 0 )
				throw new Exception("standard deviation must be positive");
			
			return m + s * randNormal();
		}
		
		//
		// Generates a random number from an exponential distribution. Note that 
		// the exponential distribution is a special case of the gamma distribution.
		//
		public double randExponential()
		{
			double u = outer.randUniform();
			
			return -System.Math.Log( u );
		}
		
		//
		// Generates a random number from an exponential distribution given its mean.
		//
		public double randExponential( double m )
		{
			if ( m <= 0 )
				throw new Exception("mean must be positive");
			
			return m * randExponential();
		}
		
		//
		// Generates a random number from a gamma distribution given the shape and
		// scale.
		// 
		// http://www.taygeta.com/random/gamma.html
		// http://developer.download.nvidia.com/presentations/2007/gdc/GDC07_SoulEngine.pdf
		//
		public double randGamma( double shape, double scale )
		{
			if ( shape <= 0 )
				throw new Exception("shape must be positive");
			
			// Marsaglia-Tsang rejection for shape >= 1. For example, shape 2 gives d = 5/3 and c =
			// 1/sqrt(15), about 0.258.
			if ( shape >= 1 )
			{
				double d = shape - 1/3.0;
				double c = 1 / System.Math.Sqrt( 9 * d );
				
				double x, v, u, xx;
				
				while( true )
				{
					// The draw repeats until v > 0, because v is cubed and its log is taken below.
					do
					{
						x = randNormal();
						v = 1 + c * x;
					}
					while ( v <= 0 );
					
					v = v * v * v;
					u = outer.randUniform();
					xx = x*x;
					
					if ( u < 1 - 0.0331 * xx * xx || 
					     System.Math.Log( u ) < 0.5 * xx + d * ( 1 - v + System.Math.Log( v ) ) )
					{
						return scale * d * v;
					}
				}
			}
			else
			{
				// For shape below 1, a Gamma(shape + 1) draw is scaled by U^(1/shape).
				double g = randGamma( shape + 1, 1);
				double w = outer.randUniform();
				
				return scale * g * System.Math.Pow( w, 1/shape );
			}
		}
		
		//
		// Generates a random number from a ChiSquare distribution given the degrees
		// of freedom.
		//
		public double randChiSquare( double degreesOfFreedom )
		{
			// Chi-square with k degrees is Gamma(k/2, 2), and k <= 0 throws in randGamma.
			return randGamma( 0.5 * degreesOfFreedom, 2 );
		}
		
		//
		// Generates a random number from a inverse gamma distribution given its shape
		// and its scale. 
		// 
		// Added Sep 2009 (GDC Pacific)
		//
		public double randInverseGamma( double shape, double scale )
		{
			// The scale is inverted before sampling the gamma.
			return 1 / randGamma( shape, 1/scale );
		}
		
		//
		// Generates a random number from a weibull distribution given its shape and scale.
		//
		// Added Sep 2009 (GDC Pacific)
		//
		public double randWeibull( double shape, double scale )
		{
			if ( shape <= 0 || scale <= 0 )
				throw new Exception("shape and scale parameters must be positive.");
			
			// The negative log of a uniform is a unit exponential, and raising it to 1/shape gives
			// the Weibull.
			return scale * System.Math.Pow( -System.Math.Log( outer.randUniform() ), 1 / shape );
		}
		
		//
		// Generates a random number from a cauchy distribution given its median and scale.
		//
		// Added Sep 2009 (GDC Pacific)
		//
		public double randCauchy( double median, double scale )
		{
			if ( scale <= 0 )
				throw new Exception("scale must be positive.");
			
			double u = outer.randUniform();
			
			// Since u lies strictly inside (0, 1), the tangent argument stays inside (-pi/2,
			// pi/2).
			return median + scale * System.Math.Tan( System.Math.PI * ( u - 0.5 ) );
		}
		
		//
		// Generates a random number from a student t distribution given its degrees of
		// freedom.
		//
		// Added Sep 2009 (GDC Pacific)
		//
		public double randStudentT( double degreesOfFreedom )
		{
			if ( degreesOfFreedom <= 0 )
				throw new Exception("degrees of freedom must be positive.");
			
			double n = randNormal();
			double x = randChiSquare( degreesOfFreedom );
			
			return n / System.Math.Sqrt( x / degreesOfFreedom );
		}
		
		//
		// Generates a random number from a laplace distribution given its mean and scale.
		//
		// Added Sep 2009 (GDC Pacific)
		//
		public double randLaplace( double mean, double scale )
		{
			double u = outer.randUniform();
			
			// The lower half of u gives values below the mean and the upper half values above it.
			// u is never 0 or 1, so neither Log sees 0.
			return u < 0.5 ? mean + scale * System.Math.Log( 2 * u ) : 
				mean - scale * System.Math.Log( 2 * (1 - u) );
		}
		
		//
		// Log normal is e^(Normal). Sure, why not.
		// http://mathworld.wolfram.com/LogNormalDistribution.html
		//
		public double randLogNormal( double mu, double sigma )
		{
			return System.Math.Exp( randNormal( mu, sigma ) );
		}
		
		//
		// Beta(a,b)
		//
		// http://www.xycoon.com/randomnumberga.htm
		//
		public double randBeta( double a, double b )
		{
			if ( a <= 0 || b <= 0 )
				throw new Exception("beta parameters must be positive.");
			
			double x = randGamma( a, 1 );
			double y = randGamma( b, 1 );
			
			// The ratio of two independent unit gammas is Beta(a, b).
			return x / ( x + y );
		}
	}
}
