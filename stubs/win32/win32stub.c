/*
 * Stand-in for the two Windows calls that MyForm makes through NativeMethods (gdi32's
 * CreateRoundRectRgn and user32's SetWindowRgn). Away from Windows there are no window regions:
 * a region is only a handle here, and setting it on a window succeeds without changing its shape.
 */
static int last_region = 0;

int CreateRoundRectRgn(int left, int top, int right, int bottom, int width_ellipse, int height_ellipse)
{
    (void)left; (void)top; (void)right; (void)bottom; (void)width_ellipse; (void)height_ellipse;
    return ++last_region;
}

int SetWindowRgn(void *hwnd, int region, int redraw)
{
    (void)hwnd; (void)redraw;
    return region != 0;
}
