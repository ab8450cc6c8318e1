/*
 * Marker interface of ClassTest's T1 / T2 inheritance test.
 */
public interface IT
{
}
