/* Stand-in for the native GraphyUtil.dll, the screen magnifier. It draws nothing: it keeps the
   radius and factor it is given, answers success, and prints one line for each call. */
#include <stdio.h>

static unsigned int radius, factor;

static int report(const char *call)
{
	printf("GraphyUtil: %s radius=%u factor=%u\n", call, radius, factor);
	fflush(stdout);
	return 1;
}

int InitAmplifier(unsigned int iRadius, unsigned int nCoff, int drawBorder, int isRound, int highQuality)
{
	radius = iRadius;
	factor = nCoff;
	return report("InitAmplifier");
}

int UpdateAmplifierSettings(unsigned int iRadius, unsigned int nCoff, int drawBorder, int isRound, int highQuality)
{
	radius = iRadius;
	factor = nCoff;
	return report("UpdateAmplifierSettings");
}

int ActivateAmplifier(void)
{
	return report("ActivateAmplifier");
}

int UninitAmplifier(void)
{
	return report("UninitAmplifier");
}
