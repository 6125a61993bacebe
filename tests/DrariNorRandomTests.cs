/*
 * Tests for two random generators, a plain one and a sync one, each paired with an Experimental
 * wrapper bound to it. The checks cover fixed reference sequences, reseeding, range bounds,
 * argument rejection, and the sample statistics of the experimental distributions. Most tests run
 * once per generator kind through Make, so both kinds are held to the same expected values.
 * Seeding through the wrapper changes what the generator itself returns next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DrariNorRandomTests {
	// Both generators expose the same calls; dynamic lets one test body drive either.
	static dynamic Make(bool sync, out dynamic exp) {
		// The wrapper is built on the generator that is returned, so a setSeed call on exp moves
		// the stream read through the returned object.
		if (sync) {
			var s = new DrariNorRandomSync();
			exp = new DrariNorRandomSync.Experimental(s);
			return s;
		}
		var r = new DrariNorRandom();
		exp = new DrariNorRandom.Experimental(r);
		return r;
	}

	[Fact]
	public void SameSeed_GivesSameSequence() {
		// Reference values from Marsaglia's multiply-with-carry on the default halves and on m_z = 42.
		var a = new DrariNorRandom();
		Assert.Equal(new uint[] { 545736098, 2010324742, 3890505984 }, new[] { a.rand32(), a.rand32(), a.rand32() });
		a.setSeed(42);
		Assert.Equal(42u, a.getSeed());
		// b draws once before reseeding, which shows that setSeed restarts the sequence no matter
		// how far it has run.
		var b = new DrariNorRandom();
		b.rand32();
		b.setSeed(42);
		Assert.Equal(new uint[] { 2973386146, 1356930822, 541223168 }, new[] { a.rand32(), a.rand32(), a.rand32() });
		Assert.Equal(new uint[] { 2973386146, 1356930822, 541223168 }, new[] { b.rand32(), b.rand32(), b.rand32() });
		a.setSeed(43);
		Assert.NotEqual(2973386146u, a.rand32());
		// The test expects a seed of 0 to give the same next value as a seed of 1.
		a.setSeed(0);
		b.setSeed(1);
		Assert.Equal(b.rand32(), a.rand32());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ExperimentalSeed_ZeroHalvesClampAndBothGeneratorsAgree(bool sync) {
		dynamic exp;
		var r = Make(sync, out exp);
		// Both halves are zero here, and both generator kinds must still produce the same three
		// values.
		exp.setSeed(0u, 0u);
		Assert.Equal(new uint[] { 2422818384, 1259460864, 2876236623 }, new uint[] { r.rand32(), r.rand32(), r.rand32() });
	}

	[Fact]
	public void SyncSetSeed_RepeatsSequenceOnUsedGenerator() {
		var s = new DrariNorRandomSync();
		s.setSeed(5);
		Assert.Equal(5u, s.getSeed());
		var first = new[] { s.rand32(), s.rand32(), s.rand32() };
		s.setSeed(5);
		Assert.Equal(first, new[] { s.rand32(), s.rand32(), s.rand32() });
		// A plain generator given the same seed must match the sync one's first value.
		var r = new DrariNorRandom();
		r.setSeed(5);
		Assert.Equal(first[0], r.rand32());
	}

	[Theory]
	[InlineData(false, 3, 5)]
	[InlineData(true, 3, 5)]
	[InlineData(false, 7, 7)]
	public void Ranges_StayInsideBoundsAndReachBothEnds(bool sync, int n, int m) {
		dynamic exp;
		var r = Make(sync, out exp);
		var ints = new HashSet<int>();
		for (int i = 0; i < 2000; i++) {
			int x = r.rand32(n, m);
			Assert.InRange(x, n, m);
			ints.Add(x);
			// The single-argument form yields 0 up to count minus one. For 3..5 the count is 3, so
			// results lie in 0..2.
			uint k = r.rand32((uint)(m - n + 1));
			Assert.InRange(k, 0u, (uint)(m - n));
			// Equal bounds are skipped because randUniform(2.0, 2.0) is expected to throw. The
			// bounds are checked as strict, so neither end may be returned.
			if (n < m) {
				double d = r.randUniform((double)n, (double)m);
				Assert.True(d > n && d < m);
			}
		}
		// Every value in the range must turn up: three values for 3..5 and one for 7..7.
		Assert.Equal(m - n + 1, ints.Count);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BadArguments_Throw(bool sync) {
		dynamic exp;
		var r = Make(sync, out exp);
		var calls = new Action[] {
			() => r.rand32(0u), () => r.rand32(5, 4), () => r.randUniform(0.0), () => r.randUniform(2.0, 2.0),
			() => exp.randNormal(0.0, 0.0), () => exp.randExponential(0.0), () => exp.randGamma(0.0, 1.0),
			() => exp.randChiSquare(0.0), () => exp.randWeibull(1.0, 0.0), () => exp.randCauchy(0.0, 0.0),
			() => exp.randStudentT(0.0), () => exp.randBeta(1.0, 0.0),
		};
		// Assert.Throws passes only for the exact type Exception, not for a subclass of it.
		foreach (var call in calls)
			Assert.Throws<Exception>(call);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Experimental_ReproducibleWithExpectedMeans(bool sync) {
		var draws = new Func<dynamic, double>[] {
			e => e.randNormal(5.0, 2.0), e => e.randExponential(3.0), e => e.randGamma(2.0, 3.0),
			e => e.randGamma(0.5, 2.0), e => Math.Pow(e.randChiSquare(4.0), 2), e => e.randInverseGamma(3.0, 2.0),
			e => e.randWeibull(2.0, 2.0), e => e.randLaplace(1.0, 0.5), e => e.randLogNormal(0.0, 0.5),
			e => e.randBeta(2.0, 6.0), e => Math.Pow(e.randStudentT(10.0), 2), e => e.randCauchy(4.0, 1.0),
		};
		// Means (second moments for chi-square and t, whose means ignore the scale), Cauchy's median.
		double[] centre = { 5, 3, 6, 1, 24, 1, Math.Sqrt(Math.PI), 1, Math.Exp(0.125), 0.25, 1.25, 4 };
		// The generators returned by Make are discarded. Two identically seeded wrappers must
		// match draw for draw.
		dynamic e1, e2;
		Make(sync, out e1);
		Make(sync, out e2);
		e1.setSeed(7u, 11u);
		e2.setSeed(7u, 11u);
		const int N = 20000;
		for (int d = 0; d < draws.Length; d++) {
			var xs = new double[N];
			for (int i = 0; i < N; i++) {
				xs[i] = draws[d](e1);
				Assert.Equal(xs[i], draws[d](e2));
			}
			// Cauchy has no mean, so its sample median (element N/2 after sorting) is compared
			// instead.
			double c = d == draws.Length - 1 ? xs.OrderBy(x => x).ElementAt(N / 2) : xs.Average();
			// The tolerance is 5% of the centre, with a floor of 0.05. A centre of 24 allows 1.2,
			// and a centre of 0.25 allows 0.05.
			Assert.True(Math.Abs(c - centre[d]) < 0.05 * Math.Max(1, centre[d]), $"draw {d}: {c} vs {centre[d]}");
		}
	}
}
