/* Stand-in for user32.dll's PostMessage. Windows queues a posted message to the window that owns
   the handle; here that window registers itself with RegisterWindow (not a user32 call) and
   PostMessage hands the message to it. */
#include <stdint.h>

typedef void (*receiver)(intptr_t hWnd, int msg, int wParam, int lParam);

#define MAX_WINDOWS 16

static struct { intptr_t hWnd; receiver proc; } windows[MAX_WINDOWS];

/* A window registers with its receiver, and with none when its handle goes away. */
int RegisterWindow(intptr_t hWnd, receiver proc)
{
	int i, free = -1;
	for (i = 0; i < MAX_WINDOWS; i++)
	{
		if (windows[i].hWnd == hWnd)
			break;
		if (free < 0 && windows[i].proc == 0)
			free = i;
	}
	if (i == MAX_WINDOWS)
		i = free;
	if (i < 0)
		return 0;
	windows[i].hWnd = hWnd;
	windows[i].proc = proc;
	return 1;
}

intptr_t PostMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
	int i;
	for (i = 0; i < MAX_WINDOWS; i++)
		if (windows[i].hWnd == hWnd && windows[i].proc != 0)
		{
			windows[i].proc(hWnd, msg, wParam, lParam);
			return 1;
		}
	return 0;
}
