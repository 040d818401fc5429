using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ralneDex.SolarField;

namespace ralneDex.SolarPv;

/// <summary>
/// Computes the yield of a complete site &#8212; a year of weather, a chosen day, or a single
/// instant.
///
/// Tables are grouped by their electrical group. Each group's beam exposure is measured on a
/// sample of its tables. Its diffuse exposure is precomputed: once for fixed arrays, and for
/// trackers over a grid of sun positions that is interpolated per hour.
/// </summary>
public sealed class PvSimulator
{
    /// <summary>Tables per group on which the beam exposure is measured.</summary>
    const int BeamSample = 150;

    /// <summary>Tables per group on which the diffuse exposure is measured.</summary>
    const int DiffuseSample = 120;

    public readonly PvDefinition Field;
    readonly PvShading _shading;
    readonly double _peak;

    // Sun states for trackers. Each group's sky and ground exposure is computed at every node of
    // the grid and afterwards interpolated per hour.
    SunGrid _grid;
    PvFrame[] _still;
    bool _prepared;

    // Representative tables and their power for each electrical group.
    sealed class Group
    {
        internal List<int> Sample;
        internal int First;
        internal double Power;
        internal double[] Sky, Ground;
        internal PvShade Static;
        internal List<int> Tables = new();
    }

    readonly List<Group> _groups = new();
    PvShade[] _diffuse;
    PvWeather _weather;

    /// <summary>Tables the configuration counts, or null to count them all.</summary>
    internal Func<PvTable, bool> Counted;

    public PvSimulator( PvDefinition field, PvMesh mesh = null, PvWeather weather = null )
    {
        Field = field;
        _shading = new PvShading( field, field.Tables, mesh );
        _weather = weather;
        _peak = field.PeakPower;

        // One group per group number of the tables, in ascending order.
        foreach( var group in field.Tables
            .Select( ( t, i ) => Tuple.Create( t, i ) )
            .GroupBy( p => p.Item1.Group )
            .OrderBy( g => g.Key ) )
        {
            var record = new Group {
                First = group.First().Item2,
                Power = group.Sum( p => p.Item1.Modules ) * field.Module.Power,
            };
            record.Tables.AddRange( group.Select( p => p.Item2 ) );
            _groups.Add( record );
        }
    }

    internal PvShading Shading => _shading;

    public PvWeather Weather => _weather ?? ( _weather = PvWeather.For( Field ) );

    // The tables standing in for `group`: those that count, or the whole group when none does,
    // thinned evenly to at most `limit`.
    List<int> Sample( Group group, int limit )
    {
        var counted = Counted == null
            ? group.Tables
            : group.Tables.Where( i => Counted( Field.Tables[i] ) ).ToList();
        // When no table of the group counts, the whole group stands in, so groups with tables
        // never get an empty sample.
        if( counted.Count == 0 )
            counted = group.Tables;
        if( counted.Count <= limit )
            return counted;
        // Picks the middle of each of `limit` equal slices, e.g. 300 tables and a limit of 150
        // give indices 1, 3, 5 … 299, so the sample spreads over the whole group.
        return Enumerable.Range( 0, limit )
            .Select( k => counted[(int)( ( k + 0.5 ) * counted.Count / limit )] ).ToList();
    }

    void Prepare( CancellationToken cancel )
    {
        if( _prepared )
            return;
        foreach( var g in _groups )
            g.Sample = Sample( g, BeamSample );

        if( !Field.Tracking )
        {
            // Fixed tables do not move with the sun, so the obstacle sky is the same at every
            // hour: the diffuse is computed once and reused.
            _still = _shading.Frames( new SunState {
                Elevation = 45,
                Azimuth = 180,
                Direction = PvTracking.Normal( 45, 180 ),
            } );
            foreach( var group in _groups )
            {
                var sample = Sample( group, DiffuseSample );
                var values = new PvShade[sample.Count];
                Parallel.For( 0, sample.Count, new ParallelOptions { CancellationToken = cancel },
                    i => values[i] = _shading.Diffuse( _still, sample[i] ) );
                group.Static = new PvShade {
                    Sky = values.Average( v => v.Sky ), Ground = values.Average( v => v.Ground ) };
            }
            _prepared = true;
            return;
        }

        _grid = new SunGrid( Field.Latitude );
        foreach( var group in _groups )
        {
            group.Sky = new double[_grid.Count];
            group.Ground = new double[_grid.Count];
        }
        Parallel.For( 0, _grid.Count, new ParallelOptions { CancellationToken = cancel },
            node =>
        {
            var frames = _shading.Frames( _grid.State( node ) );
            foreach( var group in _groups )
            {
                // Only 20 tables per group are used at each grid node, because this runs once per
                // node.
                var sample = Sample( group, 20 );
                var shades = sample.Select( i => _shading.Diffuse( frames, i ) ).ToArray();
                group.Sky[node] = Weighted( sample, shades, v => v.Sky );
                group.Ground[node] = Weighted( sample, shades, v => v.Ground );
            }
        } );
        _prepared = true;
    }

    /// <summary>Exposure averaged over a group's sample, each table weighted by its module count.</summary>
    double Weighted( List<int> sample, PvShade[] values, Func<PvShade, double> value )
    {
        double sum = 0, weight = 0;
        for( int k = 0; k < sample.Count; k++ )
        {
            double modules = Field.Tables[sample[k]].Modules;
            sum += modules * value( values[k] );
            weight += modules;
        }
        // A sample with no modules counts as fully exposed (1), not as dark.
        return weight > 0 ? sum / weight : 1;
    }

    PvChain Convert( Vec3 normal, double power, SunState sun, PvWeatherPoint w,
        PvShade shade, out double effective, out double temperature )
    {
        var irradiance = PvModels.Plane(
            normal, sun, w, Field.Albedo );
        double beam = irradiance.Beam + irradiance.Circumsolar;
        double diffuse = irradiance.Sky + irradiance.Horizon;
        double total = irradiance.Total;

        double shadedBeam = beam * shade.Beam;
        double shadedSky = diffuse * shade.Sky;
        double shadedGround = irradiance.Ground * shade.Ground;
        double transposed = Math.Max( 0, shadedBeam + shadedSky + shadedGround );
        var module = Field.Module;

        // Tilt in degrees from the normal's Z component, clamped to [-1, 1] so rounding cannot
        // push Acos out of range.
        PvModels.DiffuseFactors( Math.Acos( Math.Max( -1, Math.Min( 1, normal.Z ) ) ) * 180 / Math.PI,
            module.AngleLoss, out double sky, out double ground );
        // The angle-of-incidence factor applies only to the beam; sky and ground diffuse get fixed
        // factors that depend on tilt.
        effective = Math.Max( 0,
            shadedBeam * PvModels.AngleFactor( irradiance.CosIncidence, module.AngleLoss )
          + shadedSky * sky + shadedGround * ground );
        // Cell temperature uses the shaded irradiance before angle losses; the DC power below uses
        // the effective irradiance after them.
        temperature = PvModels.CellTemperature( transposed, w.Temperature, w.Wind, module );

        double dcModule = PvModels.DcPower( effective, temperature, power, module.TemperatureCoefficient );
        // Irradiance is scaled by 1000 W/m² to give power, e.g. 800 W/m² on a 10 kW table gives 8
        // kW.
        return new PvChain {
            Plane = total / 1000 * power,
            Shaded = transposed / 1000 * power,
            Effective = effective / 1000 * power,
            DcModule = dcModule,
            Dc = dcModule * Field.Electrics.DcFactor,
        };
    }

    void Invert( ref PvChain chain )
    {
        var e = Field.Electrics;
        // Rated AC power with no losses, e.g. 1000 kW peak at a DC/AC ratio of 1.2 gives about 833
        // kW; above that the output clips.
        double inverterRatedNoLoss = _peak / e.DcAcRatio;
        // The efficiency and the AC loss are given in percent, e.g. 98 becomes 0.98.
        double maximumEfficiency = e.InverterEfficiency / 100;
        chain.Inverted = chain.Dc * PvModels.InverterEfficiency( chain.Dc, inverterRatedNoLoss, maximumEfficiency );
        chain.Clipped = PvModels.AcPower( chain.Dc, inverterRatedNoLoss, maximumEfficiency );
        chain.Ac = chain.Clipped * ( 1 - e.AcLoss / 100 );
    }

    /// <summary>Yield of the whole site at the instant `utc`, as the open view shows it.</summary>
    public PvInstant At( DateTime utc, PvWeatherPoint? weather = null, CancellationToken cancel = default )
    {
        var w = weather ?? Weather.At( Field, utc );
        var sun = SunPosition.At( utc, Field.Latitude, Field.Longitude );
        int tables = Field.Tables.Count;

        var frames = _shading.Frames( sun );

        // Fixed arrays see the same obstacle sky at every instant, so it is computed only once.
        if( !Field.Tracking && _diffuse == null )
        {
            var values = new PvShade[tables];
            Parallel.For( 0, tables, new ParallelOptions { CancellationToken = cancel },
                i => values[i] = _shading.Diffuse( frames, i ) );
            _diffuse = values;
        }
        var diffuse = _diffuse;

        if( Field.Tracking )
        {
            diffuse = new PvShade[tables];
            foreach( var group in _groups )
            {
                var sample = Sample( group, DiffuseSample );
                var values = new PvShade[sample.Count];
                Parallel.For( 0, sample.Count, new ParallelOptions { CancellationToken = cancel },
                    i => values[i] = _shading.Diffuse( frames, sample[i] ) );
                var shade = new PvShade {
                    Sky = values.Average( v => v.Sky ), Ground = values.Average( v => v.Ground ) };
                // Trackers get one averaged diffuse exposure per group, copied to every table in
                // it.
                foreach( int i in group.Tables )
                    diffuse[i] = shade;
            }
        }

        var beam = new PvShade[tables];
        Parallel.For( 0, tables, new ParallelOptions { CancellationToken = cancel },
            i => beam[i] = _shading.Beam( frames, i, sun ) );

        return Assemble( utc, sun, w, frames, beam, diffuse );
    }

    /// <summary>Power of every table for the sun and weather given, from precomputed exposure.</summary>
    internal PvInstant Assemble( DateTime utc, SunState sun, PvWeatherPoint w,
        PvFrame[] frames, PvShade[] beam, PvShade[] diffuse )
    {
        int tables = Field.Tables.Count;
        var result = new PvInstant {
            Utc = utc, Sun = sun, Weather = w, Frames = frames,
            Irradiance = new double[tables], Shading = new double[tables], Power = new double[tables],
        };

        var chains = new PvChain[tables];
        var temperatures = new double[tables];
        var planes = new double[tables];
        Parallel.For( 0, tables, i =>
        {
            // Beam comes from the per-table test, while sky and ground come from the diffuse
            // array.
            var shade = beam[i];
            shade.Sky = diffuse[i].Sky;
            shade.Ground = diffuse[i].Ground;
            double dcPower = Field.Tables[i].Modules * Field.Module.Power;
            chains[i] = Convert( result.Frames[i].N, dcPower, sun, w, shade,
                out result.Irradiance[i], out temperatures[i] );
            result.Shading[i] = shade.Shaded;
            // This is DC power per table, before the inverter.
            result.Power[i] = chains[i].Dc;
            planes[i] = dcPower;
        } );

        var chain = new PvChain();
        double weight = 0;
        for( int i = 0; i < tables; i++ )
        {
            chain.Add( chains[i], 1 );
            weight += planes[i];
            // Cell temperature and shaded area are averaged with each table's DC power as its
            // weight.
            result.CellTemperature += temperatures[i] * planes[i];
            result.ShadedArea += result.Shading[i] * planes[i];
        }
        // The inverter is applied once to the summed site chain rather than per table, because
        // clipping at the rated power only holds for the total.
        Invert( ref chain );
        result.Chain = chain;
        if( weight > 0 )
        {
            result.CellTemperature /= weight;
            result.ShadedArea /= weight;
            // Turns summed plane power back into irradiance, e.g. a plane power of 8 over 10 of
            // installed power gives 800.
            result.PlaneIrradiance = chain.Plane / weight * 1000;
        }
        return result;
    }

    /// <summary>
    /// Faster instant used for years and days: each electrical group is converted once, at the
    /// orientation of its first table, with the beam averaged over its sample and the diffuse
    /// taken from its precomputed sky. Conversion losses use the same models as the detailed path.
    /// </summary>
    PvChain Fast( SunState sun, PvWeatherPoint w )
    {
        var chain = new PvChain();
        // Fixed arrays use the frames prepared once; trackers need frames for this sun.
        var frames = _still ?? _shading.Frames( sun );

        foreach( var group in _groups )
        {
            var shade = new PvShade {
                Beam = 1,
                Sky = group.Static.Sky,
                Ground = group.Static.Ground,
            };

            // At 0.5 degrees or below no beam test runs and the beam stays at 1.
            if( sun.Elevation > 0.5 )
            {
                if( Field.Tracking )
                {
                    shade.Sky = Clamp( _grid.Interpolate( group.Sky, sun ) );
                    shade.Ground = Clamp( _grid.Interpolate( group.Ground, sun ) );
                }
                // The beam ray test is skipped when there is neither direct nor diffuse light.
                if( w.Dni > 0 || w.Dhi > 0 )
                {
                    var beams = new PvShade[group.Sample.Count];
                    for( int k = 0; k < beams.Length; k++ )
                        beams[k] = _shading.Beam( frames, group.Sample[k], sun );
                    shade.Beam = Weighted( group.Sample, beams, v => v.Beam );
                }
            }
            else
            {
                // With the sun this low a tracker keeps the sky it sees at an altitude of 0.5 degrees.
                var edge = new SunState { Elevation = 0.5, Azimuth = sun.Azimuth, Direction = sun.Direction };
                if( Field.Tracking )
                {
                    shade.Sky = Clamp( _grid.Interpolate( group.Sky, edge ) );
                    shade.Ground = Clamp( _grid.Interpolate( group.Ground, edge ) );
                }
            }

            chain.Add( Convert( frames[group.First].N, group.Power, sun, w, shade,
                out _, out _ ), 1 );
        }

        Invert( ref chain );
        return chain;
    }

    static double Clamp( double value ) => Math.Max( 0, Math.Min( 1, value ) );

    /// <summary>
    /// Energy for every hour of a year, plus month-by-hour results for generation and shading.
    /// `progress` reports 0..1.
    /// </summary>
    public PvYear Year( CancellationToken cancel = default, Action<double> progress = null )
    {
        Prepare( cancel );
        var weather = Weather;
        var year = new PvYear { PeakPower = _peak, Weather = weather.Source };
        for( int m = 1; m <= 12; m++ )
            year.Months.Add( new PvMonth { Number = m } );

        var points = weather.Points;
        var chains = new PvChain[points.Count];

        int done = 0;
        Parallel.For( 0, points.Count, new ParallelOptions { CancellationToken = cancel },
            i =>
        {
            var w = points[i];
            // Hours with neither GHI nor DNI are skipped, and their entries keep the array's
            // default value.
            if( w.Ghi > 0 || w.Dni > 0 )
                chains[i] = Fast( SunPosition.At( w.Utc, Field.Latitude, Field.Longitude ), w );
            int finished = Interlocked.Increment( ref done );
            // Reports progress every 512 points, e.g. 17 times for 8760 hours, plus the final 1.
            if( ( finished & 0x1ff ) == 0 )
                progress?.Invoke( (double)finished / points.Count );
        } );

        var hours = new double[12];

        // Dimensions: month × hour, in the site's standard time all year.
        var count = new double[12, 24];
        var planes = new double[12, 24];
        var shaded = new double[12, 24];
        // Sums are taken in this sequential loop because the parallel pass above writes only its
        // own index.
        for( int i = 0; i < points.Count; i++ )
        {
            var w = points[i];
            var local = w.Utc.AddHours( Field.UtcOffset );
            int m = local.Month - 1, h = local.Hour;
            // Each point is weighted by its duration, so points of unequal length still average
            // correctly.
            count[m, h] += w.Hours;
            year.MeanPower[m, h] += chains[i].Ac * w.Hours;
            planes[m, h] += chains[i].Plane * w.Hours;
            shaded[m, h] += chains[i].Shaded * w.Hours;

            var month = year.Months[m];
            month.Temperature += w.Temperature * w.Hours;
            hours[month.Number - 1] += w.Hours;
            month.Chain.Add( chains[i], w.Hours );
            month.Ghi += w.Ghi * w.Hours / 1000;
            year.PeakAc = Math.Max( year.PeakAc, chains[i].Ac );
        }

        for( int m = 0; m < 12; m++ )
            for( int h = 0; h < 24; h++ )
            {
                if( count[m, h] > 0 )
                    year.MeanPower[m, h] /= count[m, h];
                // The loss is 0 where there is no plane irradiance, and is clamped so it never
                // goes below 0.
                year.ShadingLoss[m, h] = planes[m, h] > 0 ? Math.Max( 0, 1 - shaded[m, h] / planes[m, h] ) : 0;
            }

        foreach( var month in year.Months )
        {
            // Dividing by peak power turns the month's plane power-hours into irradiation in the
            // same scale as the irradiance divided by 1000.
            month.Plane = _peak > 0 ? month.Chain.Plane / _peak : 0;
            if( hours[month.Number - 1] > 0 )
                month.Temperature /= hours[month.Number - 1];
            year.Chain.Add( month.Chain, 1 );
            year.Ghi += month.Ghi;
            year.Plane += month.Plane;
        }
        progress?.Invoke( 1 );
        return year;
    }

    /// <summary>Power at each step of one day.</summary>
    public List<DaySample> Day( DateTime date, double stepHours = 0.25,
        CancellationToken cancel = default )
    {
        Prepare( cancel );
        var weather = Weather;
        // E.g. a step of 0.25 h gives 96 steps.
        int steps = (int)Math.Round( 24 / stepHours );
        var result = new DaySample[steps];
        weather.At( Field, date );

        Parallel.For( 0, steps, new ParallelOptions { CancellationToken = cancel },
            i =>
        {
            double hour = i * stepHours;
            // `hour` is site standard time; subtracting the offset gives UTC, e.g. 12:00 at offset
            // +1 becomes 11:00 UTC.
            var local = date.Date.AddHours( hour - Field.UtcOffset );
            var sun = SunPosition.At( local, Field.Latitude, Field.Longitude );

            var sample = new DaySample { Hour = hour, SunElevation = sun.Elevation };
            var w = weather.At( Field, local );
            if( w.Ghi > 0 || w.Dni > 0 )
            {
                var chain = Fast( sun, w );
                sample.Power = chain.Ac;
                // Loss is left unset at night and where the plane receives nothing, which avoids
                // dividing by zero.
                if( sun.Elevation > 0.5 && chain.Plane > 0 )
                    sample.ShadingBlockingLoss = 1 - chain.Shaded / chain.Plane;
            }
            result[i] = sample;
        } );

        return result.ToList();
    }
}
