/*
 * Stand-in for gdi.dll, the native curve library that MyEqualizer and EqualizerList call to draw
 * their response and phase curves. Each curve is the sum of analog (s-domain) prototype responses,
 * with no sample rate: parametric bands (Peq) whose Bypass is 0 and high/low-pass filters (Hlp)
 * whose Enable is 0 (1 means bypass). Built by WinCtls.csproj with gcc into libgdi.so, which Mono
 * loads for DllImport("gdi.dll").
 *
 * Peq Type: 0 peaking band of Gain dB at Fc with Q, 1 low shelf, 2 high shelf.
 * Hlp Type: 0 high-pass, 1 low-pass at Fc; Butterworth of order Slope + 1 (6 dB/octave/order).
 */
#include <complex.h>
#include <math.h>
#include <stdint.h>

typedef struct { uint32_t Fc; float Gain; float Q; uint8_t Type; uint8_t Bypass; } Peq;
typedef struct { uint16_t Fc; uint8_t Type; uint8_t Slope; uint8_t Enable; } Hlp;

/* The span of MyEqualizer's curve columns. */
#define CURVE_MIN_HZ 10.0
#define CURVE_MAX_HZ 22000.0

static double complex peq_response(const Peq *p, double f)
{
    double complex s = I * f / p->Fc;
    double a = pow(10.0, p->Gain / 40.0);
    double q = p->Q;
    switch (p->Type) {
    case 0:
        return (s * s + s * (a / q) + 1) / (s * s + s / (a * q) + 1);
    case 1:
        return a * (s * s + s * (sqrt(a) / q) + a) / (a * s * s + s * (sqrt(a) / q) + 1);
    case 2:
        return a * (a * s * s + s * (sqrt(a) / q) + 1) / (s * s + s * (sqrt(a) / q) + a);
    default:
        return 1;
    }
}

/* Butterworth low-pass of order n at normalised s: the product of 1 / (s - pole). */
static double complex butterworth(int n, double complex s)
{
    double complex h = 1;
    for (int k = 1; k <= n; k++) {
        double complex pole = cexp(I * M_PI * (2.0 * k + n - 1) / (2.0 * n));
        h /= (s - pole);
    }
    return h;
}

static double complex hlp_response(const Hlp *h, double f)
{
    double complex s = I * f / h->Fc;
    int order = h->Slope + 1;
    switch (h->Type) {
    case 0:
        return butterworth(order, 1 / s);
    case 1:
        return butterworth(order, s);
    default:
        return 1;
    }
}

static double complex total_response(const Peq *peq, int peq_size, const Hlp *hlp, int hlp_size, double f)
{
    double complex h = 1;
    for (int i = 0; i < peq_size; i++)
        if (peq[i].Bypass == 0)
            h *= peq_response(&peq[i], f);
    for (int i = 0; i < hlp_size; i++)
        if (hlp[i].Enable == 0)
            h *= hlp_response(&hlp[i], f);
    return h;
}

/* Frequency of column i of pixel columns spaced evenly in log frequency from min_hz to max_hz. */
static double column_hz(int i, int pixel, double min_hz, double max_hz)
{
    if (pixel < 2)
        return min_hz;
    return min_hz * pow(max_hz / min_hz, (double)i / (pixel - 1));
}

void FilterY(const Peq *peq, int peq_size, const Hlp *hlp, int hlp_size, float *y_out, int pixel, float minHz, float maxHz)
{
    for (int i = 0; i < pixel; i++) {
        double complex h = total_response(peq, peq_size, hlp, hlp_size, column_hz(i, pixel, minHz, maxHz));
        y_out[i] = (float)(20.0 * log10(cabs(h)));
    }
}

void FilterPhaseY(const Peq *peq, int peq_size, const Hlp *hlp, int hlp_size, float *y_out, int pixel, float minHz, float maxHz)
{
    for (int i = 0; i < pixel; i++) {
        double complex h = total_response(peq, peq_size, hlp, hlp_size, column_hz(i, pixel, minHz, maxHz));
        y_out[i] = (float)(carg(h) * 180.0 / M_PI);
    }
}

void FilterCurve(const Peq *peq, int peq_size, const Hlp *hlp, int hlp_size, float *y_out, int pixel)
{
    FilterY(peq, peq_size, hlp, hlp_size, y_out, pixel, CURVE_MIN_HZ, CURVE_MAX_HZ);
}

void FilterPhaseCurve(const Peq *peq, int peq_size, const Hlp *hlp, int hlp_size, float *y_out, int pixel)
{
    FilterPhaseY(peq, peq_size, hlp, hlp_size, y_out, pixel, CURVE_MIN_HZ, CURVE_MAX_HZ);
}
