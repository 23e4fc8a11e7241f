/* Stand-in for the Zendeto VR native plugin (libZendeto_VR_Plugin), the analytics client that
 * NativeWrapper calls. The analytics server behind it is not rebuilt: the plugin keeps the metrics
 * it is given and reports each connect and ping through the debug function instead of sending them.
 * Return codes: 0 on success, -1 on a refused call. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*debug_function)(const char *message);

struct metric {
    char *key;
    char *value; /* NULL when the caller gave no value */
};

static debug_function debug_out;
static struct metric *metrics;
static int metric_count;
static char *connected_app;
static long pings_sent;

static char *copy(const char *text)
{
    return text == NULL ? NULL : strcpy(malloc(strlen(text) + 1), text);
}

static void say(const char *message)
{
    if (debug_out != NULL)
        debug_out(message);
}

void zendetoSetDebugFunction(debug_function function)
{
    debug_out = function;
}

int zendetoSetMetric(const char *key, const char *value)
{
    int i;
    if (key == NULL)
        return -1;
    for (i = 0; i < metric_count && strcmp(metrics[i].key, key) != 0; i++)
        ;
    if (i == metric_count) {
        metrics = realloc(metrics, (metric_count + 1) * sizeof *metrics);
        metrics[metric_count].key = copy(key);
        metrics[metric_count++].value = NULL;
    }
    free(metrics[i].value);
    metrics[i].value = copy(value);
    return 0;
}

int zendetoConnect(const char *app_id, const char *app_secret)
{
    char line[512];
    if (app_id == NULL || app_secret == NULL || *app_id == '\0' || *app_secret == '\0')
        return -1;
    free(connected_app);
    connected_app = copy(app_id);
    snprintf(line, sizeof line, "connected as app %s with %d metrics", app_id, metric_count);
    say(line);
    return 0;
}

int zendetoSetInternalMetrics(void)
{
    char figure[32];
    snprintf(figure, sizeof figure, "%ld", pings_sent);
    return zendetoSetMetric("pingsSent", figure);
}

int zendetoPing(void)
{
    size_t size = 64, used;
    char *line;
    int i;
    if (connected_app == NULL) {
        say("ping refused: not connected");
        return -1;
    }
    for (i = 0; i < metric_count; i++)
        size += strlen(metrics[i].key) + (metrics[i].value ? strlen(metrics[i].value) : 4) + 3;
    line = malloc(size);
    used = snprintf(line, size, "ping %ld of app %s:", ++pings_sent, connected_app);
    for (i = 0; i < metric_count; i++)
        used += snprintf(line + used, size - used, " %s=%s", metrics[i].key,
                         metrics[i].value ? metrics[i].value : "null");
    say(line);
    free(line);
    return 0;
}
