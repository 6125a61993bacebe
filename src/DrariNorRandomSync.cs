/*

Thread-safe random number generator.
Generates random numbers between 0 and 1, packaged to be easy to use like rand(), Random() etc.

*/
using System;


/// <summary>
/// Same generator as DrariNorRandom, with every state access under lockobj. C# lock is reentrant
/// for the owning thread, so nested calls such as randUniform into rand32 or randGamma into
/// randNormal do not deadlock.
/// </summary>
public class DrariNorRandomSync
{
	private uint m_w; /* must not be zero */
	private uint m_z; /* must not be zero */
	
	private Experimental experimental;
	/// <summary>
	/// One lock object is shared by the outer class and Experimental.
	/// </summary>
	private object lockobj;
	
	public DrariNorRandomSync()
	{
        lockobj = new object();

		//The random seed
		//The seed is actually ( 4294967296 * m_z + m_w )
		m_w = 521288629;
		m_z = 362436069;
		
		experimental = new Experimental( this );
	}
	public void setSeed( uint u )
	{
		lock (lockobj) {
			m_w = 521288629;
			// As DrariNorRandom: m_z takes the value, m_w returns to its default. Max keeps m_z nonzero.
			m_z = System.Math.Max( 1, u );
		}
	}
	
	public void setSeedFromTime()
	{
		// experimental.setSeed takes the same lock again, which reentry allows. Both halves are
		// set under one hold, so no draw sees one half updated without the other.
		lock (lockobj) {
			long fileTime = System.DateTime.Now.ToFileTime();
			
			experimental.setSeed(
				(uint)(fileTime >>16),
				(uint)(fileTime %0x100000000)
				);
		}
	}
	
	public uint getSeed()
	{
		lock (lockobj) {
			return m_z;
		}
	}
	
	public uint rand32() /* 32 bits of randomness */
	{
		// Both halves update under one hold, so concurrent callers never share or skip a state.
		lock (lockobj) {
			m_z = 36969 * ( m_z & 65535 ) + ( m_z >> 16 );
			m_w = 18000 * ( m_w & 65535 ) + ( m_w >> 16 );
			
			return ( m_z << 16 ) + ( m_w & 65535 );
		}
	}
	
	/*
	 * Returns a random double, between 0.0 to 1.0.
	 */
	public double randUniform()
	{
		// The draw and its conversion happen under one hold, and the result lies strictly in (0,
		// 1).
		lock (lockobj) {
			uint u = rand32();
			
			//Convert a number to (0, 1) instead of [0, 1)
			return ( u + 1.0 ) * 2.328306435454494e-10;
		}
	}
	
	/*
	 * Returns a random uint between 0 to n-1.
	 */
	public uint rand32(uint n)
	{
		// Truncating a value in (0, n) gives 0 to n-1.
		lock (lockobj) {
			if (n==0)
				throw new Exception("m must be positive");
			else if (n==1)
				return 0;
			
			return (uint)randUniform( n );	
		}
	}
	
	/*
	 * Returns a random int between n to m.
	 */
	public int rand32(int n, int m)
	{
		// Both ends are inclusive, so n = 3 and m = 5 give 3 to 5.
		lock (lockobj) {
			if (n==m)
				return n;
			else if (n>m)
				throw new Exception("m must be greater than n");
			
			
			int mDiff = m-n+1;
			
			return (int)rand32( (uint)( mDiff ) )+ n; //bw, fi between n-m	
		}
	}
	
	
	/*
	 * Returns a random double between 0 and n.
	 */
	public double randUniform( double n )
	{
		lock (lockobj) {
			if (n<=0)
				throw new Exception("m must be positive");
			
			return randUniform()* n;
		}
	}
	
	/*
	 * Returns a random double between n and m.
	 */
	public double randUniform( double n, double m )
	{
		lock (lockobj) {
			if (n>=m)
				throw new Exception("m must be greater than n");
			
			double mDiff = m-n;
			
			return randUniform( mDiff )+ n;	
		}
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
		DrariNorRandomSync outer;
		
		public Experimental( DrariNorRandomSync outer )
		{
			this.outer = outer;
		}
		
		/// <summary>
		/// Max(1, ...) keeps both halves nonzero, since a zero half would stay zero in rand32.
		/// </summary>
		public void setSeed( uint u, uint v )
		{
			lock (outer.lockobj) {
				outer.m_w = System.Math.Max( 1, u );
				outer.m_z = System.Math.Max( 1, v );	
			}
		}
		
		public void getSeed( ref uint u, ref uint v )
		{
			lock (outer.lockobj) {
				u = outer.m_w;
				v = outer.m_z;		
			}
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
			// Holding the lock across both draws keeps them consecutive in the sequence even while
			// other threads draw.
			lock (outer.lockobj) {
				double u1 = outer.randUniform();
				double u2 = outer.randUniform();
				
				double sqrt = System.Math.Sqrt( -2.0 * System.Math.Log( u1 ) );
				double theta = 2 * System.Math.PI * u2;
				
				return sqrt * System.Math.Sin( theta );
			}
		}
		
		//
		// Generate a random number from a normal distribution given the mean (m)
		// and the standard deviation (s).
		// 13 October changed the std of x = sx instead of sx^2 
		//    (changed sin t^2 to sin t)
		//
		public double randNormal( double m, double s )
		{
			lock (outer.lockobj) {
				if ( s <= 0 )
					throw new Exception("standard deviation must be positive");
				
				return m + s * randNormal();
			}
		}
		
		//
		// Generates a random number from an exponential distribution. Note that 
		// the exponential distribution is a special case of the gamma distribution.
		//
		public double randExponential()
		{
			lock (outer.lockobj) {
				double u = outer.randUniform();
				
				return -System.Math.Log( u );
			}
		}
		
		//
		// Generates a random number from an exponential distribution given its mean.
		//
		public double randExponential( double m )
		{
			lock (outer.lockobj) {
				if ( m <= 0 )
					throw new Exception("mean must be positive");
				
				return m * randExponential();
			}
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
			// The whole rejection loop runs under one hold, so other threads wait until a sample
			// is accepted.
			lock (outer.lockobj) {
				if ( shape <= 0 )
					throw new Exception("shape must be positive");
				
				if ( shape >= 1 )
				{
					double d = shape - 1/3.0;
					double c = 1 / System.Math.Sqrt( 9 * d );
					
					double x, v, u, xx;
					
					while( true )
					{
						// The draw repeats until v > 0, since v is cubed and its log is taken.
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
		}
		
		//
		// Generates a random number from a ChiSquare distribution given the degrees
		// of freedom.
		//
		public double randChiSquare( double degreesOfFreedom )
		{
			lock (outer.lockobj) {
				// Chi-square with k degrees is Gamma(k/2, 2), and k <= 0 throws in randGamma.
				return randGamma( 0.5 * degreesOfFreedom, 2 );		
			}
		}
		
		//
		// Generates a random number from a inverse gamma distribution given its shape
		// and its scale. 
		// 
		// Added Sep 2009 (GDC Pacific)
		//
		public double randInverseGamma( double shape, double scale )
		{
			lock (outer.lockobj) {
				return 1 / randGamma( shape, 1/scale );
			}
		}
		
		//
		// Generates a random number from a weibull distribution given its shape and scale.
		//
		// Added Sep 2009 (GDC Pacific)
		//
		public double randWeibull( double shape, double scale )
		{
			lock (outer.lockobj) {
				if ( shape <= 0 || scale <= 0 )
					throw new Exception("shape and scale parameters must be positive.");
				
				return scale * System.Math.Pow( -System.Math.Log( outer.randUniform() ), 1 / shape );	
			}
		}
		
		//
		// Generates a random number from a cauchy distribution given its median and scale.
		//
		// Added Sep 2009 (GDC Pacific)
		//
		public double randCauchy( double median, double scale )
		{
			lock (outer.lockobj) {
				if ( scale <= 0 )
					throw new Exception("scale must be positive.");
				
				double u = outer.randUniform();
				
				return median + scale * System.Math.Tan( System.Math.PI * ( u - 0.5 ) );
			}
		}
		
		//
		// Generates a random number from a student t distribution given its degrees of
		// freedom.
		//
		// Added Sep 2009 (GDC Pacific)
		//
		public double randStudentT( double degreesOfFreedom )
		{
			lock (outer.lockobj) {
				if ( degreesOfFreedom <= 0 )
					throw new Exception("degrees of freedom must be positive.");
				
				// A normal over the root of a chi-square divided by its degrees gives Student's t,
				// and both draws are made under one hold.
				double n = randNormal();
				double x = randChiSquare( degreesOfFreedom );
				
				return n / System.Math.Sqrt( x / degreesOfFreedom );
			}
		}
		
		//
		// Generates a random number from a laplace distribution given its mean and scale.
		//
		// Added Sep 2009 (GDC Pacific)
		//
		public double randLaplace( double mean, double scale )
		{
			lock (outer.lockobj) {
				double u = outer.randUniform();
				
				// u is never 0 or 1, so neither Log sees 0.
				return u < 0.5 ? mean + scale * System.Math.Log( 2 * u ) : 
					mean - scale * System.Math.Log( 2 * (1 - u) );
			}
		}
		
		//
		// Log normal is e^(Normal). Sure, why not.
		// http://mathworld.wolfram.com/LogNormalDistribution.html
		//
		public double randLogNormal( double mu, double sigma )
		{
			lock (outer.lockobj) {
				return System.Math.Exp( randNormal( mu, sigma ) );
			}
		}
		
		//
		// Beta(a,b)
		//
		// http://www.xycoon.com/randomnumberga.htm
		//
		public double randBeta( double a, double b )
		{
			lock (outer.lockobj) {
				if ( a <= 0 || b <= 0 )
					throw new Exception("beta parameters must be positive.");
				
				double x = randGamma( a, 1 );
				double y = randGamma( b, 1 );
				
				return x / ( x + y );
			}
		}
	}
}
